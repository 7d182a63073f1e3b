/*
 * Renders two snapshots of a collection item, a complete variant under the clear skybox and a
 * not-complete variant under the dark skybox, and writes each to the path the item supplies,
 * skipping any whose file already exists. Capture spawns both variants through the spawner, starts
 * both Takes, then polls every frame until both completion callbacks have fired, destroys the
 * spawned objects and calls onFinish. Take picks which variant is active and which skybox the
 * camera uses before handing the path to ScreenCaptureManager. Initialize has to run before
 * Capture, because it caches that manager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Game
{
	public class CharacterCapture : SingletonMonoBehaviour<CharacterCapture>
	{
        [SerializeField]
        Camera CaptureCamera;

        [SerializeField]
        TargetSpowner targetSpowner;

        [SerializeField]
        Material clearSky;

        [SerializeField]
        Material darkSky;

        /// <summary>
        /// Set in Initialize from the capture camera's object; Take calls it for every capture that
        /// is not already on disk.
        /// </summary>
        ScreenCaptureManager _capture = null;

        /// <summary>
        /// Hold the two spawned variants from spawning until both captures finish, when they are
        /// destroyed and reset to null; Take switches between them by active state.
        /// </summary>
        GameObject completeCollectionItem = null;
        GameObject notCompleteCollectionItem = null;

        protected override void Initialize() {
            base.Initialize();
            _capture = CaptureCamera.gameObject.GetComponent<Camera>().GetComponent<ScreenCaptureManager>();
        }

        /// <summary>
        /// キャラクター画像を取得する
        /// </summary>
        /// <param name="collectionItem"></param>
        public void Capture(BaseCollectionItem collectionItem, UnityAction onFinish = null) 
        {
            if(collectionItem == null){
                Debug.LogWarning("capture collection item is null.");
                return;    
            }

            // Both variants are spawned on the capture camera object's layer; the last argument
            // selects the complete (true) or not-complete (false) variant.
            var captureLayer = CaptureCamera.gameObject.GetComponent<Camera>().gameObject.layer;
            completeCollectionItem    = targetSpowner.CaptureSpown(collectionItem, captureLayer, true);
            notCompleteCollectionItem = targetSpowner.CaptureSpown(collectionItem, captureLayer, false);

            // Each flag is set by its own Take callback, which can run at once when the image file
            // already exists.
            bool isFinishCaptureNotCompleteItem = false;
            bool isFinishCaptureCompleteItem = false;
            Take(collectionItem, false, () => {
                isFinishCaptureNotCompleteItem = true;
            });
            Take(collectionItem, true, () => {
                isFinishCaptureCompleteItem = true;
            });

            // Checks both flags every frame; clearing isNeedCheck makes TakeWhile end the
            // subscription, so cleanup and onFinish run only once.
            bool isNeedCheck = true;
            this.UpdateAsObservable()
                .TakeWhile(x => isNeedCheck)
                .Subscribe(x => {
                    if(isFinishCaptureNotCompleteItem) {
                        if(isFinishCaptureCompleteItem) {
                            isNeedCheck = false;

                            Destroy(completeCollectionItem);
                            Destroy(notCompleteCollectionItem);
                            completeCollectionItem = null;
                            notCompleteCollectionItem = null;
                            if(onFinish != null) {
                                onFinish();
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Uses the existing file as a cache: when the capture path exists it only reports
        /// completion, otherwise it sets up the scene for the requested variant and captures to
        /// that path.
        /// </summary>
        private void Take(BaseCollectionItem collectionItem, bool isComplete, UnityAction onFinish = null)
        {
            string filePath = collectionItem.GetCapturePath(isComplete);
            if (System.IO.File.Exists(filePath))
            {
                // 既にキャプチャ済みは画面をキャプチャしない
                onFinish();
                return;
            }

            // For isComplete = true the camera uses clearSky and only the complete variant is
            // shown; for false it uses darkSky and only the not-complete variant is shown.
            if (isComplete) {
                CaptureCamera.gameObject.GetComponent<Skybox>().material = clearSky;
                notCompleteCollectionItem.SetActive(false);
                completeCollectionItem.SetActive(true);
            }
            else {
                CaptureCamera.gameObject.GetComponent<Skybox>().material = darkSky;
                notCompleteCollectionItem.SetActive(true);
                completeCollectionItem.SetActive(false);
            }

            string path = collectionItem.GetCapturePath(isComplete);
            _capture.Take(path, onFinish); 
        }
	}
}
