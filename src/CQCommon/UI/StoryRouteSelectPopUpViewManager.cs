/*
 * Popup that asks the player which story route to take and reports the choice through onFixRoute
 * before closing. Awake loads two questions and four answers from localized text. A non-empty
 * second question selects a two-step layout with two buttons; otherwise a single step with three
 * buttons is used. In the two-step layout, the first answer picks Route1 and the second leads to
 * the second question, whose answers pick Route2 or Route3. In the three-button layout, each
 * button maps straight to Route1, Route2 or Route3.
 */
using System;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon;

namespace jp.co.Fentatro.CQCommon.UI
{
   public class StoryRouteSelectPopUpViewManager : PopUpViewManager
   {
      /// <summary>
      /// Chosen once in Awake from whether the second question text is empty.
      /// </summary>
      private bool isUseTwoButtonUI;
      
      [SerializeField]
      private GameObject twoButtonUI;

      [SerializeField]
      private GameObject threeButtonUI;

      private List<string> questions;
      private List<string> answers;
      /// <summary>
      /// Only the two-button layout uses this; it turns false after the second button is pressed on
      /// the first step.
      /// </summary>
      private bool isFirstLevel = true;

      [Serializable]
      public class OnFixRouteEvent : UnityEvent<StoryRouteManager.Route> { }

      [SerializeField]
      [FormerlySerializedAs("OnFixRoute")]
      protected OnFixRouteEvent onFixRoute = new OnFixRouteEvent();
      public OnFixRouteEvent OnFixRoute
      {
         get { return onFixRoute; }
         set { onFixRoute = value; }
      }
      void Awake()
      {
         var languageMaster = MasterDataManager.Instance.Language;

         this.questions = new List<string>();
         this.questions.Add(languageMaster.getText("question1"));
         this.questions.Add(languageMaster.getText("question2"));

         this.answers = new List<string>();
         this.answers.Add(languageMaster.getText("answer1"));
         this.answers.Add(languageMaster.getText("answer2"));
         this.answers.Add(languageMaster.getText("answer3"));
         this.answers.Add(languageMaster.getText("answer4"));

         twoButtonUI.SetActive(false);
         threeButtonUI.SetActive(false);

         // The texts are loaded in Awake so that UpdateUI, run from Start, can use them.
         isUseTwoButtonUI = !string.IsNullOrEmpty(this.questions[1]);
         if (isUseTwoButtonUI)
         {
            twoButtonUI.SetActive(true);
            threeButtonUI.SetActive(false);
         }
         else
         {
            twoButtonUI.SetActive(false);
            threeButtonUI.SetActive(true);
         }
      }

      void Start()
      {
         UpdateUI();
      }

      public void OnPressButton1()
      {
         if (isUseTwoButtonUI)
         {
            if (isFirstLevel)
            {
               onFixRoute.Invoke(StoryRouteManager.Route.Route1);
            }
            else
            {
               onFixRoute.Invoke(StoryRouteManager.Route.Route2);
            }

            this.Close();
         }
         else
         {
            onFixRoute.Invoke(StoryRouteManager.Route.Route1);
            this.Close();
         }
      }

      public void OnPressButton2()
      {
         if (isUseTwoButtonUI)
         {
            if (isFirstLevel)
            {
               // The second button on the first step picks no route; it swaps the same buttons
               // over to the second question.
               isFirstLevel = false;
               UpdateUI();
            }
            else
            {
               onFixRoute.Invoke(StoryRouteManager.Route.Route3);

               this.Close();
            }
         }
         else
         {
            onFixRoute.Invoke(StoryRouteManager.Route.Route2);
            this.Close();
         }
      }

      public void OnPressButton3()
      {
         if (isUseTwoButtonUI)
         {
            // ここにはこない
            Debug.LogError("cannot select button3 on use two button ui");
            this.Close();
         }
         else
         {
            onFixRoute.Invoke(StoryRouteManager.Route.Route3);
            this.Close();
         }
      }
      
      /// <summary>
      /// Rewrites the labels and clear stamps of the active layout for the current step. The first
      /// Text found under a layout is used as its question label.
      /// </summary>
      private void UpdateUI()
      {
         if (isUseTwoButtonUI)
         {
            var twoButtons = twoButtonUI.GetComponentsInChildren<Button>();

            if (isFirstLevel)
            {
               twoButtonUI.GetComponentInChildren<Text>().text = questions[0];
               twoButtons[0].gameObject.GetComponentInChildren<Text>().text = answers[0];
               twoButtons[1].gameObject.GetComponentInChildren<Text>().text = answers[1];

               UpdateClearStamp(twoButtons[0], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route1));
               // The button that leads to the second question counts as cleared only when both
               // routes behind it are cleared.
               UpdateClearStamp(twoButtons[1], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route2) && StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route3));

               // Listeners are added only on the first step, so calling UpdateUI again for the
               // second step keeps a single set. The handlers read isFirstLevel to choose the
               // route.
               twoButtons[0].onClick.AddListener(OnPressButton1);
               twoButtons[1].onClick.AddListener(OnPressButton2);
            }
            else
            {
               twoButtonUI.GetComponentInChildren<Text>().text = questions[1];
               twoButtons[0].gameObject.GetComponentInChildren<Text>().text = answers[2];
               twoButtons[1].gameObject.GetComponentInChildren<Text>().text = answers[3];

               UpdateClearStamp(twoButtons[0], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route2));
               UpdateClearStamp(twoButtons[1], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route3));
            }
         }
         else
         {
            var threeButtons = threeButtonUI.GetComponentsInChildren<Button>();

            threeButtonUI.GetComponentInChildren<Text>().text = questions[0];
            threeButtons[0].gameObject.GetComponentInChildren<Text>().text = answers[0];
            threeButtons[1].gameObject.GetComponentInChildren<Text>().text = answers[1];
            threeButtons[2].gameObject.GetComponentInChildren<Text>().text = answers[2];

            UpdateClearStamp(threeButtons[0], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route1));
            UpdateClearStamp(threeButtons[1], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route2));
            UpdateClearStamp(threeButtons[2], StoryRouteManager.Instance.IsClear(StoryRouteManager.Route.Route3));

            threeButtons[0].onClick.AddListener(OnPressButton1);
            threeButtons[1].onClick.AddListener(OnPressButton2);
            threeButtons[2].onClick.AddListener(OnPressButton3);

            // An empty answer hides its button, so fewer than three choices can be shown.
            foreach (var button in threeButtons)
            {
               if (button.gameObject.GetComponentInChildren<Text>().text.Equals(string.Empty))
               {
                  button.gameObject.SetActive(false);
               }
            }
         }
      }

      private void UpdateClearStamp(Button button, bool isClear)
      {
         // Takes the second Image found under the button, searching inactive objects too, so a
         // hidden stamp can still be found and shown again.
         var stamp = button.transform.GetComponentsInChildren<Image>(true)[1];
         stamp.gameObject.SetActive(isClear);
      }
   }
}
