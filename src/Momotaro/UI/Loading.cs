/*
 * Spins an indicator while the loading object is shown.
 */
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.UI{
	public class Loading : MonoBehaviour {

        // ローディング中のインジケーターの動き
        [SerializeField]
        private GameObject indicator;
        public float angle = 8f;


        // Update is called once per frame
        void Update()
        {
            // Rotates by angle degrees per frame, so spin speed follows frame rate.
            indicator.transform.Rotate(new Vector3(0, 0, angle));
        }

        // ローディング状態を管理
        public void LoadingActive(bool isLoading)
        {
            // Unity's == treats a destroyed component as null, so this returns quietly.
            if (this == null)
            {
                return;
            }
            this.gameObject.SetActive(isLoading);
        }
    }

}
