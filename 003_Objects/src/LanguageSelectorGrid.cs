using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Velnodex;
using Velnodex.Translation;
using UnityEngine.SceneManagement;

public partial class LanguageSelectorGrid : MonoBehaviour
{
    [SerializeField]
    private GameObject ButtonTemplate;
    [SerializeField]
    private GameObject GridContainer;
    [SerializeField]
    private GridLayoutGroup gridLayoutGroup;
    [SerializeField]
    private List<LanguageButton> allSelectables;

    [SerializeField]
    private string[] languageOrdering;

    [SerializeField, Header("Events")]
    private UnityEngine.Events.UnityEvent<string> onLanguageButtonClicked;
    [SerializeField]
    private UnityEngine.Events.UnityEvent onBackActionClicked;

    [SerializeField, Header("Optional")]
    private GameObject languageSelectParent;
    [SerializeField]
    private Button reportBadTranslationButton;

    [SerializeField]
    private ScrollRect scrollRect;

    private struct LanguageButton
    {
        public string languageISO;
        public Selectable selectable;
        public SimpleUIButtonHandler buttonHandler;

        public LanguageButton(string _languageISO, Selectable _selectable, SimpleUIButtonHandler _buttonHandler )
        {
            languageISO = _languageISO;
            selectable = _selectable;
            buttonHandler = _buttonHandler;
        }
    }

    private bool init;

    private void OnEnable()
    {
        if (!init)
        {
            SetupGrid();
            init = true;
        }

        LanguageObject currLang = null;
        selectLanguage(0);

        if (init)
        {
            Localizer.CurrentLanguageCode = LanguageCodes.ENGLISH;
            TranslationManager.ChangeLocalization(Localizer.CurrentLanguageCode);

            for (int i = 0; i < Localizer.LanguageObjects.Length; i++)
            {
                if (Localizer.LanguageObjects[i].languageISO == Localizer.CurrentLanguageCode)
                {
                    currLang = Localizer.LanguageObjects[i];
                    selectLanguage(currLang.ID);
                    break;
                }
            }
        }
    }

    private void OnDisable()
    {
        if (init)
        {
            Localizer.CurrentLanguageCode = LanguageCodes.ENGLISH;

            if (TranslationManager.InTranslationMode)
            {
                if (SceneManager.GetActiveScene().name == Translation.GarageTranslationMode.GARAGE_SCENE_NAME)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                TranslationManager.ChangeLocalization(LanguageCodes.ENGLISH);
            }
        }
    }

    private void SetupGrid()
    {
        // Setup local selectables
        allSelectables = new List<LanguageButton>();

#if !BESPOKE_BUILD_LOCALE || UNITY_EDITOR
        // Get all available languages into a list
        List<LanguageObject> languages = new List<LanguageObject>(Localizer.LanguageObjects);

        // Sort them according to our ordering data
        foreach(var order in languageOrdering.OrEmptyIfNull())
        {
            var indexOfLangauge = languages.FindIndex(l => l.languageISO == order);
            if(indexOfLangauge == -1)
            {
                continue;
            }    

            var lang = languages[indexOfLangauge];
            languages.RemoveAt(indexOfLangauge);
            languages.Insert(0, lang);
        }

        // Scroll to the top so the first item can always be seen
        scrollRect.verticalNormalizedPosition = 1;


        // For all languages, make a button!
        for (int i = 0; i < languages.Count; i++)
        {
            // If we're missing our language flag, don't load it up
            if(languages[i].idIcon == null)
            {
                continue;
            }

            string languageISO = languages[i].languageISO;

            // Instantiate our low level button
            GameObject newButton = Instantiate(ButtonTemplate, GridContainer.transform);
            newButton.name = $"Language_{languages[i].id}";

            // Setup low level button stuff
            SimpleUIButtonHandler newButtonHandler = newButton.GetComponent<SimpleUIButtonHandler>();

            newButtonHandler.SetOnClicked((_) => {
                SelectButton(languageISO);
            });


            if (languages[i].languageImage)
            {
                newButtonHandler.SetSprite(languages[i].languageImage);
            }

            newButtonHandler.GetComponentInChildren<Text>().text = languages[i].nativeLanguage;
            
            // Add new dropdown item to list
            allSelectables.Add(new LanguageButton(languages[i].languageISO, newButtonHandler.GetComponent<Selectable>(), newButtonHandler));

            if(languages[i].languageISO == Localizer.CurrentLanguageCode)
            {
                SelectObject(newButtonHandler.gameObject);
            }

        }        
#endif
    }

    public void TranslationManagerChangeLocalization(string languageISO)
    {
        Localizer.CurrentLanguageCode = languageISO;
        TranslationManager.ChangeLocalization(languageISO);
    }

    public void SelectOneButton(string languageISO)
    {
        SelectButton(languageISO);

        onBackActionClicked.Invoke();
    }

    public void SelectButton(string languageISO)
    {
        var okSelected = false;

        foreach (var button in allSelectables)
        {
            if (button.languageISO.Equals(languageISO))
            {
                SelectObject(button.selectable.gameObject);

                okSelected = true;

                Localizer.CurrentLanguageCode = languageISO;
                TranslationManager.ChangeLocalization(languageISO);

                break;
            }
        }

        if(okSelected == false)
        {
            Debug.LogError($"Unable to select language for code {languageISO}");
        }
    }

    private void SelectObject(GameObject objectToSelect)
    {
        FindObjectOfType<EventSystem>().SetSelectedGameObject(objectToSelect);

        foreach (var button in allSelectables)
        {
            button.buttonHandler.SetOrientationState(objectToSelect == button.selectable.gameObject ? SimpleUIButtonHandler.UIOrientationState.Expanded : SimpleUIButtonHandler.UIOrientationState.NotExpanded);
        }
    }

    public void ReportBadTranslation()
    {
        string selectedLanguage = TranslationVelnodexData.CurrentlyRunningTranslations[Localizer.CurrentLanguageCode].languageData.nativeLanguage;
        ReportBadTranslation(selectedLanguage);
    }
}
