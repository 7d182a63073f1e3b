/*
 * Renders a normally disabled camera once into an offscreen target, copies the pixels into a
 * texture and encodes them as PNG. The file is then written on a background thread and onFinish
 * runs on the main thread. Awake disables the camera so it only draws when a capture asks for it.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;

namespace jp.co.Fentatro.CQCommon.Common
{
  [RequireComponent ( typeof ( Camera ) )]
  public class ScreenCaptureManager : MonoBehaviour
  {
    private Camera camera;

    void Awake (){
      camera = GetComponent<Camera> ();
      camera.enabled = false;
    }

    public void Take (string fileName, int width, int height, UnityAction onFinish = null)
    {
      Capture (fileName, width, height, onFinish);
    }

    public void Take (string fileName, UnityAction onFinish = null)
    {
      Take (fileName, Screen.width, Screen.height, onFinish);
    }

    private void Capture (string fileName, int width, int height, UnityAction onFinish = null)
    {
      var tex = new Texture2D (width, height, TextureFormat.ARGB32, false);
      // The render target gets a 24-bit depth buffer; both it and the readback texture are
      // destroyed before the file write starts.
      var renderTexture = new RenderTexture (width, height, 24);
      camera.enabled = true;
      camera.targetTexture = renderTexture;
      camera.Render ();
      camera.enabled = false;
      // ReadPixels copies from RenderTexture.active, so the target must be active before the copy
      // and cleared afterwards.
      RenderTexture.active = renderTexture;
      tex.ReadPixels (new Rect (0f, 0f, width, height), 0, 0);
      tex.Apply();
      camera.targetTexture = null;
      RenderTexture.active = null;
      Object.Destroy (renderTexture);
      var bytes = tex.EncodeToPNG ();
      Object.Destroy (tex);
      // The write runs off the main thread; ObserveOnMainThread brings completion back so onFinish
      // can touch Unity objects.
      Observable.Start (() => {
        System.IO.File.WriteAllBytes(fileName, bytes);
      })
      .ObserveOnMainThread()
      .Subscribe(x => {
        if( onFinish != null ){
          onFinish.Invoke();
        }
      });
      Write (fileName, bytes);
    }

    protected void Write (string fileName, byte[] bytes)
    {
    }
  }
}
