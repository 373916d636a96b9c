namespace Jalvanor.Parakeet.UI
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Jalvanor.Thylacine.Commons.Managers;
  using Jalvanor.Thylacine.Commons.Util;

  using UnityEngine;
  using UnityEngine.UI;
  using Jalvanor.Turtle.Core.Util;
  using Jalvanor.Parakeet.UI.HUD;

  /// <summary>
  /// Root object for the InstructionsScreen
  /// </summary>
  public class InstructionsScreen : ScreenRenderer
  {
    /// <summary>
    /// Container with off-bound instruction pages that can be dynamically retrieved and shown
    /// </summary>
    public RectTransform pageContainer;

    /// <summary>
    /// Title on the screen
    /// </summary>
    public Text title;

    /// <summary>
    /// ScrollBar object that appears down to the right of the screen, always enabled, but will appear only if content is bigger than pageContainer
    /// </summary>
    public Scrollbar scrollbar;

    /// <summary>
    /// List of multiple instructions types
    /// </summary>
    public List<InstructionPage.InstructionType> instructionTypes = new List<InstructionPage.InstructionType>();

    /// <summary>
    /// List of prefabs used to instantiate as needed for the screen
    /// </summary>
    public List<InstructionPage> instructionPagePrefabs = new List<InstructionPage>();

    /// <summary>
    /// Internal only >> number of page currently visible
    /// </summary>
    private int currentPage = 0;

    /// <summary>
    /// Delay before moving to next page
    /// </summary>
    private float scrollTime = 2f;

    /// <summary>
    /// Internal only >> Instantiated pages object, into pageContainer
    /// </summary>
    private List<RectTransform> pages = new List<RectTransform>();

    /// <summary>
    /// Internal only >> co-routines used to transition between pages
    /// </summary>
    private List<Coroutine> coroutines = new List<Coroutine>();

    /// <summary>
    /// Override of ScreenRenderer's LoadData
    /// </summary>
    /// <param name="question"></param>
    public override void LoadData(Flow.QuestionFlow question) {
    }

    /// <summary>
    /// Override of Show()
    /// </summary>
    /// <param name="forceShow"></param>
    public override void Show(bool forceShow = false) {
      currentPage = 0;
      foreach (var type in instructionTypes) {
        bool found = false;
        try {
          found = pages.Contains(pages.Find((value) => value.GetComponent<InstructionPage>().Type == type));
        } catch (System.Exception) { }

        if (!found) {
          InstructionPage prefab = null;
          try {
            prefab = instructionPagePrefabs.Find((value) => value.GetComponent<InstructionPage>().Type == type);
          } catch (System.Exception) { }

          if (prefab != null) {
            var instance = Instantiate(prefab.gameObject) as GameObject;
            var rt = instance.GetComponent<RectTransform>();
            pages.Add(rt);
            rt.SetParent(pageContainer);
            rt.localScale = Vector3.one;
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;
          }
        }
      }

      foreach (RectTransform rt in pages) {
        rt.gameObject.SetActive(instructionTypes.IndexOf(rt.GetComponent<InstructionPage>().Type) == currentPage);
      }

      try {
        var rt = pages.Find((value) => value.GetComponent<InstructionPage>().Type == instructionTypes[currentPage]);
        this.title.text = rt.GetComponent<InstructionPage>().Title;
        pageContainer.GetComponent<ScrollRect>().content = rt;
      } catch (Exception) { 
      }

      StartCoroutine(PreviousInternal());

      if (shown && !forceShow) {
        return;
      }
      shown = true;
      base.Show(forceShow);
    }

    /// <summary>
    /// Override of Hide()
    /// </summary>
    /// <param name="forceHide"></param>
    public override void Hide(bool forceHide = false) {
      if (!shown && !forceHide) {
        return;
      }
      shown = false;
      iTween.Stop(this.gameObject, true);
      App.UI.ScreenFactory.DestroyScreen(this);
    }


    /// <summary>
    /// Switches the touchcode panel between buttons and cards
    /// </summary>
    /// <param name="sender"></param>
    public void ToggleShowButtons(Button sender) {
      FindObjectOfType<TouchcodePanel>().ButtonsOrCards();
    }


        /// <summary>
        /// Bound to 'Next' button, shows next instruction page
        /// </summary>
        public void Next() {
      Audio.Singleton.SFX.Play("Audio/Button");
      StartCoroutine(NextInternal());
    }

    /// <summary>
    /// Internal only >> Showing next instruction page
    /// </summary>
    /// <returns></returns>
    IEnumerator NextInternal() {
      currentPage = Mathf.Clamp(++currentPage, 0, Mathf.Clamp(instructionTypes.Count - 1, 0, int.MaxValue));
      foreach (var rt in pages) {
        rt.gameObject.SetActive(instructionTypes.IndexOf(rt.GetComponent<InstructionPage>().Type) == currentPage);
      }

      try {
        var rt = pages.Find((value) => value.GetComponent<InstructionPage>().Type == instructionTypes[currentPage]);
        this.title.text = rt.GetComponent<InstructionPage>().Title;
        pageContainer.GetComponent<ScrollRect>().content = rt;
      } catch (Exception) { 
      }

      yield return new WaitForSeconds(0.1f);

      try {
        var rt = pages.Find((value) => value.GetComponent<InstructionPage>().Type == instructionTypes[currentPage]);
        scrollbar.gameObject.SetActive((rt.rect.height > pageContainer.rect.height));
      } catch (Exception) { 
      }
    }

    /// <summary>
    /// Bound to 'Previous' button, shows previous instruction page if any
    /// </summary>
    public void Previous() {
      Audio.Singleton.SFX.Play("Audio/Button");
      StartCoroutine(PreviousInternal());
    }

    /// <summary>
    /// Internal only >> Showing previous instruction page if any
    /// </summary>
    /// <returns></returns>
    IEnumerator PreviousInternal() {
      currentPage = Mathf.Clamp(--currentPage, 0, Mathf.Clamp(instructionTypes.Count - 1, 0, int.MaxValue));
      foreach (var rt in pages) {
        rt.gameObject.SetActive(instructionTypes.IndexOf(rt.GetComponent<InstructionPage>().Type) == currentPage);
      }

      try {
        var rt = pages.Find((value) => value.GetComponent<InstructionPage>().Type == instructionTypes[currentPage]);
        this.title.text = rt.GetComponent<InstructionPage>().Title;
        pageContainer.GetComponent<ScrollRect>().content = rt;
      } catch (Exception) { 
      }

      yield return new WaitForSeconds(0.1f);

      try {
        var rt = pages.Find((value) => value.GetComponent<InstructionPage>().Type == instructionTypes[currentPage]);
        scrollbar.gameObject.SetActive((rt.rect.height > pageContainer.rect.height));
      } catch (Exception) { 
      }
    }

    /// <summary>
    /// Internal only >> animation purposes
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    IEnumerator MoveOutLeft(int page) {
      if (page >= 0 && page < pages.Count) {
        float progress = Mathf.Abs(pages[page].offsetMin.x / pageContainer.rect.width);
        while (progress <= 1f) {
          pages[page].offsetMax = pages[page].offsetMax.x(Mathf.Lerp(0f, -pageContainer.rect.width, progress));
          pages[page].offsetMin = pages[page].offsetMin.x(Mathf.Lerp(0f, -pageContainer.rect.width, progress));
          progress += Time.deltaTime / scrollTime;
          yield return null;
        }

        pages[page].offsetMax = pages[page].offsetMax.x(-pageContainer.rect.width);
        pages[page].offsetMin = pages[page].offsetMin.x(-pageContainer.rect.width);
      }
      yield return null;
    }

    /// <summary>
    /// Internal only >> animation purposes
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    IEnumerator MoveOutRight(int page) {
      if (page >= 0 && page < pages.Count) {
        float progress = Mathf.Abs(pages[page].offsetMin.x / pageContainer.rect.width);
        while (progress <= 1f) {
          pages[page].offsetMax = pages[page].offsetMax.x(Mathf.Lerp(0f, pageContainer.rect.width, progress));
          pages[page].offsetMin = pages[page].offsetMin.x(Mathf.Lerp(0f, pageContainer.rect.width, progress));
          progress += Time.deltaTime / scrollTime;
          yield return null;
        }

        pages[page].offsetMax = pages[page].offsetMax.x(pageContainer.rect.width);
        pages[page].offsetMin = pages[page].offsetMin.x(pageContainer.rect.width);
      }
      yield return null;
    }

    /// <summary>
    /// Internal only >> animation purposes
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    IEnumerator MoveInFromLeft(int page) {
      if (page >= 0 && page < pages.Count) {
        float progress = 1f - Mathf.Abs(pages[page].offsetMin.x / pageContainer.rect.width);
        while (progress < 1f) {
          pages[page].offsetMax = pages[page].offsetMax.x(Mathf.Lerp(-pageContainer.rect.width, 0f, progress));
          pages[page].offsetMin = pages[page].offsetMin.x(Mathf.Lerp(-pageContainer.rect.width, 0f, progress));
          progress += Time.deltaTime / scrollTime;
          yield return null;
        }

        pages[page].offsetMax = pages[page].offsetMax.x(0f);
        pages[page].offsetMin = pages[page].offsetMin.x(0f);
      }
      yield return null;
    }

    /// <summary>
    /// Internal only >> animation purposes
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    IEnumerator MoveInFromRight(int page) {
      if (page >= 0 && page < pages.Count) {
        float progress = 1f - Mathf.Abs(pages[page].offsetMin.x / pageContainer.rect.width);
        while (progress < 1f) {
          pages[page].offsetMax = pages[page].offsetMax.x(Mathf.Lerp(pageContainer.rect.width, 0f, progress));
          pages[page].offsetMin = pages[page].offsetMin.x(Mathf.Lerp(pageContainer.rect.width, 0f, progress));
          progress += Time.deltaTime / scrollTime;
          yield return null;
        }

        pages[page].offsetMax = pages[page].offsetMax.x(0f);
        pages[page].offsetMin = pages[page].offsetMin.x(0f);
      }
      yield return null;
    }

    /// <summary>
    /// Bound to 'Close' button, closes Screen properly
    /// </summary>
    public void Close()
    {
      FindObjectOfType<HUDMenu>().ShowInstructionsScreen();
    }
  }
}
