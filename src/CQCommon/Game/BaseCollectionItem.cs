/*
 * Abstract contract for collectible items. Subclasses supply id, name, level, route and exp,
 * completion and current-stage checks, and capture paths. They also load models, with an isOdekake
 * variant, and provide before and after story text, the before story also in pages.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
  public abstract class BaseCollectionItem
  {
    abstract public int Id{ get; set; }
    abstract public string Name{ get; set; }
    abstract public int Level
    { get; set; }
    abstract public StoryRouteManager.Route Route
    {get;set;}
    abstract public int Exp
    {get;set;}
    abstract public bool IsCompleteItem();
    abstract public bool IsCurrentStageItem ();
    abstract public string GetCapturePath(bool isComplete);
    abstract public GameObject LoadModel();
    abstract public GameObject LoadModel(bool isOdekake);
    abstract public string GetBeforeStory();
    abstract public string[] GetPagedBeforeStory();
    abstract public string GetAfterStory();
  }
}
