/*
 * Shows a splash image at start and hides it after about two seconds, using a progress value that
 * climbs by 50 per second up to 100.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class Splash : MonoBehaviour
    {
        [SerializeField]
        public Image splash;

        private float progress;

        // Use this for initialization
        void Start ()
        {
            splash.gameObject.SetActive( true );
        }

        // Update is called once per frame
        void Update ()
        {
            // Once progress reaches 100, the image stays hidden and every later frame returns at
            // once.
            if( progress >= 100 )
            {
                return;
            }
            progress += 50 * Time.deltaTime;
            if( progress >= 100 )
            {
                progress = 100;
                splash.gameObject.SetActive( false );
                
            }


        }

   
    }

}
