using System;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = System.Random;
using Selectable = UnityEngine.UI.Selectable; 

public partial class Conversation : TaskPanel
{
    public class ConversationIOQuestion
    {
        public string Text { get; set; }
        public string[] Responses { get; set; }
    }

    public class ConversationIOMessage
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public float StartTime { get; set; }
        public float Delay { get; set; }
        public bool StartedDrawing { get; set; }
        public bool IsScrolling { get; set; }
        public TextMeshProUGUI Tmp { get; set; }
        public MessageType Type { get; set; }
    }
    
    public enum MessageType
    {
        Normal,
        Response,
        Goodbye,
        System,
    }
    
    [SerializeField]
    private GameObject[] responseObjects;
    [SerializeField]
    private Image videoScreenStatic;
    [SerializeField]
    private Image callButtonImage;
    [SerializeField]
    private TextMeshProUGUI connectingText;
    [SerializeField]
    private GameObject responses;
    [SerializeField]
    private AudioClip[] sfx;
    [SerializeField]
    private AudioClip[] chatterNoises;
    [SerializeField]
    private AudioSource staticNoise;
    private bool callStarted;
    private float newStaticAlpha;
    private Image staticImage;
    private bool isStaticFading;
    private bool hasStaticFaded;
    private float callStartTime;
    private bool bubblesInitiallyActivated;
    private ConversationIOQuestion[] selectedQuestions;
    private List<ConversationIOQuestion> previousQuestions;
    private int finishedQuestions;
    private Random rng;
    private bool isWritingText;
    private List<ConversationIOMessage> allMessages;
    private bool newBubblesRequested;
    private float newBubblesRequestedDelay;
    private float newBubblesStart;
    private float lastChar;
    private bool goodbyeSent;
    private float requestedEndTime;
    private string[] allGreetings;
    private string[] allFarewells;
    private ConversationIOQuestion[] allQuestions;

    protected override void OnEnable()
    {
        previousQuestions = new List<ConversationIOQuestion>();
        
        for (int i = 0; i < responseObjects.Length; i++)
        {
            GameObject responseObject = responseObjects[i];
            Button responseButton = responseObject.GetComponent<Button>();
            switch (i)
            {
                case 0:
                    AttachListener(responseButton, () => SendQuestion(0));
                    break;
                case 1:
                    AttachListener(responseButton, () => SendQuestion(1));
                    break;
                case 2:
                    AttachListener(responseButton, () => SendQuestion(2));
                    break;
                case 3:
                    AttachListener(responseButton, () => SendQuestion(3));
                    break;
            }
        }

        ButtonIllumination(0.5f);
        
        allMessages = new List<ConversationIOMessage>();

        callStarted = false;
        PostStartTask();
    }

    protected override void Awake()
    {
        staticImage = videoScreenStatic;
        staticImage.raycastTarget = false;
        Color colorStatic = staticImage.color;
        colorStatic.a = 0;
        staticImage.color = colorStatic;

        finishedQuestions = 0;
        rng = new Random();

        allGreetings = new[] {
            "Hi! How are you doing, Embershade?",
            "Hello! How is your day?"
        };
        
        allFarewells = new[] {
            "Thank you for speaking with me, Embershade!",
            "Goodbye! Hope to speak with you again sometime!"
        };
        
        allQuestions = new[] {
            new ConversationIOQuestion{Text = "Where should we go today?", Responses = 
                new[] { "The bathroom", "The cafeteria", "The Walrus and the Shark", "Earth..." }},
            new ConversationIOQuestion{Text = "Do you like ponies?", Responses = 
                new[] { "Yes! I love ponies!", "Of course! What's not to like?", "Yeah, I guess!", "No!  Ponies are stupid!" }},
            new ConversationIOQuestion{Text = "Do you know anything about my friend, Harlin Hogfeld?", Responses = 
                new[] { "No, never met him...", "Yeah, he's a really nice guy!", "Oh yeah, he's a jerk!", "He was my friend... until he betrayed me!!!"}},
            new ConversationIOQuestion{Text = "What is your favorite food?", Responses = 
                new[] { "I love fast food!", "Vegetables are my favorite!", "Pizza is THE BEST!", "I like bread!" }},
            new ConversationIOQuestion{Text = "Who is your favorite exposure therapist?", Responses = 
                new[] { "Mine is Calvin!", "I like Cheryl best!", "Emilia is my favorite!", "I don't like them..." }},
            new ConversationIOQuestion{Text = "Do you like big things?", Responses = 
                new[] { "Not particularly...", "Yeah, big things are cool!", "I like small things better!" }},
            new ConversationIOQuestion{Text = "What is your dream?", Responses = 
                new[] { "I don't remember...", "I want to be free!", "To have a great family!" }},
            new ConversationIOQuestion{Text = "How are you feeling right now?", Responses = 
                new[] { "I feel good!", "I feel anxious...", "I feel lazy...", "I've been better..."}},
            new ConversationIOQuestion{Text = "Do you want to be a smiley face?", Responses = 
                new[] { "Ok!", "No way!", "Hehe... I guess..."}},
            new ConversationIOQuestion{Text = "What's your favorite sport?", Responses = 
                new[] { "I don't like sports...", "Basketball!", "Mine is football!" }},
            new ConversationIOQuestion{Text = "Do you like big dogs?", Responses = 
                new[] { "Yes! They are so cool!", "No, they scared me..." }},
            new ConversationIOQuestion{Text = "What is your favorite color?", Responses = 
                new[] { "Purple!", "No, I prefer magenta!", "It's light blue!", "Mine is yellow!" }},
            new ConversationIOQuestion{Text = "Do you like vegetables?", Responses = 
                new[] { "Sure!", "I hate them!", "I like some..." }},
            new ConversationIOQuestion{Text = "What's your favorite TV show?", Responses = 
                new[] { "I don't know!", "I like the Floppa Show!", "Mine is Ponies!" }},
            new ConversationIOQuestion{Text = "Do you like smiley faces?", Responses = 
                new[] { "Yes! They're so cute!", "No, I hate them!", "They're ok..." }},
            new ConversationIOQuestion{Text = "What are we doing now?", Responses = 
                new[] { "Having fun with you!", "Talking to you!", "Video chatting!" }},
            new ConversationIOQuestion{Text = "Do you like Salmon?", Responses = 
                new[] { "Yeah! I love Salmon!", "No, I hate Salmon!", "I'm indifferent to Salmon!" }}
        };
    }

    private void FixedUpdate()
    {
        if (!hasStaticFaded && isStaticFading)
        {
            Color color = staticImage.color;
            newStaticAlpha = Mathf.Lerp(color.a, 0, 2 * Time.deltaTime);
            color.a = newStaticAlpha;
            staticImage.color = color;
            
            if (newStaticAlpha <= .0198f) hasStaticFaded = true;
        }
        bool isActive =  !callStarted && !bubblesInitiallyActivated;
        if (!callStarted) responses.SetActive(isActive);
        
        if (gameObject.activeInHierarchy)
        {
            allMessages.RemoveAll(message => message.Tmp == null); 
            if (isActive)
            {
                bubblesInitiallyActivated = true;
                ActivateQuestionBubbles();
            }
            
            //--------------------------
            // MESSAGE SYSTEM
            // Updated to allow any message type at any time
            //--------------------------
            foreach(ConversationIOMessage coMessage in allMessages.ToList()) {
                bool isMessageDrawn = coMessage.Tmp.maxVisibleCharacters >= coMessage.Tmp.textInfo.characterCount;
                if (callStarted && Time.time >= lastChar || isMessageDrawn)
                {
                    if ((!coMessage.StartedDrawing || coMessage.IsScrolling) && !isMessageDrawn)
                    {
                        coMessage.Tmp.maxVisibleCharacters++;
                        if (Time.time >= lastChar) lastChar = Time.time + .03f;
                        bool isSkipping = Gamepad.current == null
                            ? Input.GetKey(KeyCode.Return)
                            : Gamepad.current.startButton.isPressed;
                        if ((isSkipping || coMessage.Text.Length <= 50) && coMessage.Tmp.maxVisibleCharacters < coMessage.Text.Length)
                        {
                            coMessage.Tmp.maxVisibleCharacters = coMessage.Text.Length;
                            coMessage.IsScrolling = false;
                        }
                        else
                        {
                            coMessage.IsScrolling = isSkipping;
                        }
                        coMessage.Tmp.maxVisibleCharacters = Mathf.Min(coMessage.Text.Length, coMessage.Tmp.maxVisibleCharacters);
                        isMessageDrawn = coMessage.Tmp.maxVisibleCharacters >= coMessage.Tmp.textInfo.characterCount;
                    }
                    if (!coMessage.StartedDrawing && Time.time >= lastChar && isMessageDrawn && (coMessage.Type == MessageType.Response || coMessage.Type == MessageType.Goodbye))
                    {
                        coMessage.StartedDrawing = true;
                        coMessage.StartTime = Time.time;
                        AddMessage(new ConversationIOMessage { Tmp = coMessage.Tmp, Text = coMessage.Text, Color = coMessage.Color, StartTime = 0, Delay = 0, StartedDrawing = false, IsScrolling = false, Type = MessageType.System});
                        finishedQuestions++;
                        if (coMessage.Type == MessageType.Goodbye) Invoke(nameof(EndCall), 10f);
                    }
                }

                if (coMessage.Type != MessageType.Normal ||
                    !coMessage.StartedDrawing && coMessage.Delay > 0 ||
                    !(Time.time >= coMessage.StartTime + coMessage.Delay)) continue;

                if (isMessageDrawn) coMessage.StartTime = Time.time;
                coMessage.StartedDrawing = isMessageDrawn;
            }
        
            /* END OF MESSAGE SYSTEM */
        }
        //--------------------------

        if (finishedQuestions >= UnityEngine.Random.Range(5, 8) && !goodbyeSent)
        {
            foreach (var obj in responseObjects) obj.SetActive(false);
            responses.SetActive(false);
            if (!callStarted) Invoke(nameof(StartCall), newBubblesRequestedDelay);
            if (callStarted)
            {
                if (!goodbyeSent)
                {
                    goodbyeSent = true;
                    AddMessage(new ConversationIOMessage { Text = allFarewells[new System.Random().Next(0, allFarewells.Length)], Color = UnityEngine.Color.green, StartTime = Time.time, Delay = UnityEngine.Random.Range(.5f, .9f), Type = MessageType.Goodbye});
                    requestedEndTime = Time.time + 10f;
                } else if (Time.time >= requestedEndTime)
                {
                    EndCall();
                    CompleteAndClose();
                    callStarted = false;
                }
                
            }
        }
    }

    public void StartCall()
    {
        staticNoise.clip = sfx[2];
        staticNoise.Play();
        staticNoise.loop = false;

        // Don't disable the panel here - this causes the game to crash
        // Panels are managed by TaskHandler/GameManager through EndTask/CompleteTask
        // Setting active to false here causes Unity to destroy the panel and crash
        
        Image callButton = callButtonImage.GetComponent<Image>();
        
        Color originalColor = callButton.color;

        originalColor.r = 0;
        originalColor.g *= 1.5f;
        
        callButton.color = originalColor;
        
        if (!hasStaticFaded) connectingText.color = Color.Lerp(connectingText.color, Color.white, Time.deltaTime);
        
        /* END OF CALL SOUND SECTION */
        
        Component[] components = GetComponents(typeof(Button));
        foreach (Component component in components)
        {
            Button button = (Button)component;
            button.interactable = false;
        }
        
        StartTask();
        callStarted = true;
        newBubblesRequested = true;
        callStartTime = Time.time;
        staticImage.raycastTarget = true;
        
        //--------------------------
        // ResourceManager AND TEXT INITIALIZATION SECTION
        //--------------------------
        
        GameObject s1 = (GameObject)Resources.Load("Conversation Message");
        
        #if UNITY_EDITOR
        // if the asset wasn't found in the first place, load it via the AssetDatabase (Editor only)
        if (s1 == null)
            s1 = UnityEditor.AssetDatabase.LoadAssetAtPath<GameObject>("Assets/Resources/Conversation Message.prefab");
        #endif
        
        GameObject spawnedMessage1;
        var mto = new ConversationIOMessage();
        spawnedMessage1 = Instantiate(s1, new Vector2(0, 0), Quaternion.identity, GetComponent<RectTransform>().Find("Black"));
        spawnedMessage1.SetActive(true);
        mto.Text = allGreetings[new System.Random().Next(0, allGreetings.Length)];
        mto.Tmp = spawnedMessage1.GetComponent<TextMeshProUGUI>();
        mto.Color = Color.magenta;
        mto.Delay = 1.5f;
        mto.StartTime = Time.time;
        mto.StartedDrawing = false;
        mto.IsScrolling = false;
        mto.Type = MessageType.Normal;
        spawnedMessage1.GetComponent<RectTransform>().position = new Vector3(54.1f, 60.6f, 0);
        mto.Tmp.color = mto.Color;
        
        GameObject.Destroy(spawnedMessage1, 10f);
        allMessages.Add(mto);
        
        isWritingText = true;
        /* END OF RESOURCE INITIALIZATION SECTION */
        
        EventSystem.current.SetSelectedGameObject(null);
        ButtonIllumination(0.5f);
        bubblesInitiallyActivated = true;

    }

    #region ConversationResponses

    public void SendQuestion(int idx)
    {
        GameObject s2 = (GameObject)Resources.Load("Conversation Message");
        #if UNITY_EDITOR
        // if the asset wasn't found in the first place, load it via the AssetDatabase (Editor only)
        if (s2 == null)
            s2 = UnityEditor.AssetDatabase.LoadAssetAtPath<GameObject>("Assets/Resources/Conversation Message.prefab");
        #endif
        
        var rt = GetComponent<RectTransform>();
        GameObject spawnedMessage2 = Instantiate(s2, new Vector2(0, 0), Quaternion.identity, rt.Find("Black"));
        spawnedMessage2.SetActive(true);
        var mto2 = new ConversationIOMessage();
        mto2.Tmp = spawnedMessage2.GetComponent<TextMeshProUGUI>();
        mto2.Text = selectedQuestions.FirstOrDefault(x => x.Text == responseObjects[idx].GetComponentInChildren<TextMeshProUGUI>().text || x.Responses.Contains(responseObjects[idx].GetComponentInChildren<TextMeshProUGUI>().text))?.Text;
        mto2.Color = Color.magenta;
        mto2.Delay = 0;
        mto2.StartTime = Time.time;
        mto2.StartedDrawing = false;
        mto2.IsScrolling = false;
        switch (idx)
        {
            case 0:
                spawnedMessage2.GetComponent<RectTransform>().position = new Vector3(327.5f, 73.57f, 0);
                break;
            case 1:
                spawnedMessage2.GetComponent<RectTransform>().position = new Vector3(225.7f, 42.58f, 0);
                break;
            case 2:
                spawnedMessage2.GetComponent<RectTransform>().position = new Vector3(290.5f, 54.9f, 0);
                break;
            case 3:
                spawnedMessage2.GetComponent<RectTransform>().position = new Vector3(375.8f, 36.8f, 0);
                break;
        }
        mto2.Tmp.color = mto2.Color;
        GameObject.Destroy(spawnedMessage2, 10);
        allMessages.Add(mto2);
        
        GameObject mr = (GameObject)Resources.Load("Conversation Message");
        #if UNITY_EDITOR
        // if the asset wasn't found in the first place, load it via the AssetDatabase (Editor only)
        if (mr == null)
            mr = UnityEditor.AssetDatabase.LoadAssetAtPath<GameObject>("Assets/Resources/Conversation Message.prefab");
        #endif
        
        GameObject spawnedMessage3 = Instantiate(mr, new Vector2(0, 0), Quaternion.identity, GetComponent<RectTransform>().Find("Black"));
        spawnedMessage3.SetActive(true);
        ConversationIOMessage mto3 = new ConversationIOMessage();
        mto3.Tmp = spawnedMessage3.GetComponent<TextMeshProUGUI>();
        mto3.Text = GetResponse(idx);
        mto3.Color = Color.green;
        mto3.Delay = UnityEngine.Random.Range(.3f, .72f);
        mto3.StartTime = Time.time;
        mto3.StartedDrawing = false;
        mto3.IsScrolling = false;
        mto3.Type = MessageType.Response;
        spawnedMessage3.GetComponent<RectTransform>().position = new Vector3(97.4f, 49.6f, 0);
        mto3.Tmp.color = mto3.Color;
        GameObject.Destroy(spawnedMessage3, 10);
        allMessages.Add(mto3);

        responses.SetActive(false);
        foreach (var obj in responseObjects) obj.SetActive(false);
        bubblesInitiallyActivated = false;
        EventSystem.current.SetSelectedGameObject(null);
        if (finishedQuestions < 6) newBubblesRequested = true;
    }

    public string GetResponse(int questionIdx)
    {
        return selectedQuestions.FirstOrDefault(x => x.Text == responseObjects[questionIdx].GetComponentInChildren<TextMeshProUGUI>().text || x.Responses.Contains(responseObjects[questionIdx].GetComponentInChildren<TextMeshProUGUI>().text))?.Responses[0];
    }
    public string GetQuestion(int questionIdx)
    {
        return selectedQuestions.FirstOrDefault(x => x.Text == responseObjects[questionIdx].GetComponentInChildren<TextMeshProUGUI>().text || x.Responses.Contains(responseObjects[questionIdx].GetComponentInChildren<TextMeshProUGUI>().text))?.Text;
    }

    #endregion

    public void ButtonIllumination(float alpha)
    {
        var btnColors = new ColorBlock();
        btnColors.highlightedColor = new Color(1, 1, 1, alpha);
        btnColors.normalColor = new Color(1, 1, 1, .1f);
        btnColors.pressedColor = new Color(1, 1, 1, .7f);
        btnColors.selectedColor = new Color(1, 1, 1, .55f);
        btnColors.disabledColor = new Color(.66f, .66f, .66f, .5f);
        btnColors.colorMultiplier = 1;
        btnColors.fadeDuration = .3f;
        for (int i = 0; i < responseObjects.Length; i++)
        {
            responseObjects[i].GetComponent<Button>().colors = btnColors;
        }
    }
    
    /// <summary>
    /// Updated version that builds the question bubbles only when requested
    /// by setting newBubblesRequested = true
    /// </summary>
    public void InitiateQuestionBubbles()
    {
        selectedQuestions = allQuestions
            .OrderBy(x => previousQuestions.Contains(x))
            .ThenBy(x => rng.Next()).Take(4).ToArray();
        

        for (int i = 0; i < responseObjects.Length; i++)
        {
            GameObject questionResponseBtn = responseObjects[i];
            ConversationIOQuestion question = selectedQuestions[i];
            questionResponseBtn.GetComponentInChildren<TextMeshProUGUI>().text = question.Responses[new Random().Next(0, question.Responses.Length)];
            EventTrigger hoverButton = questionResponseBtn.GetComponent<EventTrigger>();
            if (hoverButton.triggers.Count == 0)
            {
                EventTrigger.Entry entry1 = new EventTrigger.Entry();

                entry1.eventID = EventTriggerType.PointerEnter;
                hoverButton.triggers.Add(entry1);
                
                EventTrigger.Entry entry3 = new EventTrigger.Entry();

                entry3.eventID = EventTriggerType.Select;
                hoverButton.triggers.Add(entry3);
            }

            hoverButton.triggers[0].callback.RemoveAllListeners();
            hoverButton.triggers[1].callback.RemoveAllListeners();

            UnityAction func = () =>
            {
                EventSystem.current.SetSelectedGameObject(null);
                ButtonIllumination(.5f);
                questionResponseBtn.GetComponent<Image>().color = Color.white;
                questionResponseBtn.GetComponent<Button>().Select();
                questionResponseBtn.GetComponent<Button>().OnSelect(null);
            };

            hoverButton.triggers[0].callback.AddListener((_eventData) =>
            {
                func();
            });
            
            hoverButton.triggers[1].callback.AddListener((_eventData) =>
            {
                func();
            });
            
            questionResponseBtn.GetComponent<Image>().color = Color.white;
            
        }

        newBubblesStart = Time.time;
        newBubblesRequested = false;
        isWritingText = false;
    }

    public void ActivateQuestionBubbles()
    {
        if (Time.time - Mathf.Max(1, newBubblesStart) >= newBubblesRequestedDelay)
        {
            ButtonIllumination(.5f);
            
            for (int i = 0; i < responseObjects.Length; i++)
            {
                Button.ButtonClickedEvent btnEvent = new Button.ButtonClickedEvent();
                
                GameObject s1 = (GameObject)Resources.Load("Conversation Message");
                #if UNITY_EDITOR
                // if the asset wasn't found in the first place, load it via the AssetDatabase (Editor only)
                if (s1 == null)
                    s1 = UnityEditor.AssetDatabase.LoadAssetAtPath<GameObject>("Assets/Resources/Conversation Message.prefab");
                #endif

                AudioSource pooled1 = AudioManager.Instance.GetPooledObject();
                pooled1.PlayOneShot(sfx[1]);
                GameObject spawnedMessage = Instantiate(s1, new Vector2(0, 0), Quaternion.identity, GetComponent<RectTransform>().Find("Black"));
                spawnedMessage.SetActive(true);
                ConversationIOMessage mto = new ConversationIOMessage();
                string questionText = callStarted ? ", "+UnityFunctions.ReplaceAhWithAn(selectedQuestions[i].Text) : selectedQuestions[i].Text;
                mto.Text = questionText;
                mto.Tmp = spawnedMessage.GetComponent<TextMeshProUGUI>();
                mto.Color = Color.magenta;
                mto.Delay = callStarted ? UnityEngine.Random.Range(.5f, .93f) : .19f;
                mto.StartTime = Time.time;
                mto.StartedDrawing = false;
                mto.Type = MessageType.Normal;
                switch (i)
                {
                    case 2:
                        spawnedMessage.GetComponent<RectTransform>().position = new Vector3(52.7f, 84.9f, 0);
                        spawnedMessage.GetComponent<TextMeshProUGUI>().color = mto.Color;
                        allMessages.Add(mto);
                        responseObjects[i].GetComponentInChildren<TextMeshProUGUI>()
                            .SetText(selectedQuestions[i].Text);
                        GameObject.Destroy(spawnedMessage, 10);
                        btnEvent.AddListener(() =>
                        {
                            ButtonIllumination(.5f);
                        });
                        responseObjects[i].GetComponent<Button>().onClick = btnEvent;
                        break;
                    case 3:
                        spawnedMessage.GetComponent<RectTransform>().position = new Vector3(45.6f, 68f, 0);
                        spawnedMessage.GetComponent<TextMeshProUGUI>().color = mto.Color;
                        allMessages.Add(mto);
                        responseObjects[i].GetComponentInChildren<TextMeshProUGUI>()
                            .SetText(selectedQuestions[i].Text);
                        GameObject.Destroy(spawnedMessage, 10);
                        btnEvent.AddListener(() =>
                        {
                            ButtonIllumination(.5f);
                        });
                        responseObjects[i].GetComponent<Button>().onClick = btnEvent;
                        break;
                    case 0:
                        spawnedMessage.GetComponent<RectTransform>().position = new Vector3(43.9f, 52f, 0);
                        spawnedMessage.GetComponent<TextMeshProUGUI>().color = mto.Color;
                        allMessages.Add(mto);
                        responseObjects[i].GetComponentInChildren<TextMeshProUGUI>()
                            .SetText(selectedQuestions[i].Text);
                        GameObject.Destroy(spawnedMessage, 10);
                        btnEvent.AddListener(() =>
                        {
                            ButtonIllumination(.5f);
                        });
                        responseObjects[i].GetComponent<Button>().onClick = btnEvent;
                        break;
                    default:
                        spawnedMessage.GetComponent<RectTransform>().position = new Vector3(41.7f, 37.4f, 0);
                        spawnedMessage.GetComponent<TextMeshProUGUI>().color = mto.Color;
                        allMessages.Add(mto);
                        responseObjects[i].GetComponentInChildren<TextMeshProUGUI>()
                            .SetText(selectedQuestions[i].Text);
                        GameObject.Destroy(spawnedMessage, 10);
                        btnEvent.AddListener(() =>
                        {
                            ButtonIllumination(.5f);
                        });
                        responseObjects[i].GetComponent<Button>().onClick = btnEvent;
                        break;
                }
                responses.SetActive(true);
                responseObjects[i].SetActive(true);
            }
            isWritingText = true;
            newBubblesRequested = false;
            previousQuestions.AddRange(selectedQuestions);
            bubblesInitiallyActivated = true;
        }
    }

    public void DisableQuestionBubbles()
    {
        foreach (GameObject responseObject in responseObjects)
        {
            responseObject.SetActive(false);
        }
    }
    public void DisableAllMessages()
    {
        foreach (ConversationIOMessage coMessage in allMessages)
        {
            if (coMessage.Tmp != null) coMessage.Tmp.enabled = false;
        }
    }
    
    public void AddMessage(ConversationIOMessage msg)
    {
        GameObject s1 = (GameObject)Resources.Load("Conversation Message");
        #if UNITY_EDITOR
        // if the asset wasn't found in the first place, load it via the AssetDatabase (Editor only)
        if (s1 == null)
            s1 = UnityEditor.AssetDatabase.LoadAssetAtPath<GameObject>("Assets/Resources/Conversation Message.prefab");
        #endif
        
        GameObject spawnedMessage = Instantiate(s1, new Vector2(0, 0), Quaternion.identity, GetComponent<RectTransform>().Find("Black"));
        spawnedMessage.SetActive(true);
        msg.Tmp = spawnedMessage.GetComponent<TextMeshProUGUI>();
        msg.StartTime = Time.time;
        msg.StartedDrawing = false;
        msg.IsScrolling = false;
        msg.Tmp.color = msg.Color;
        msg.Tmp.text = msg.Text;
        spawnedMessage.GetComponent<RectTransform>().position = new Vector3(100.4f, 69.3f, 0);
        GameObject.Destroy(spawnedMessage, 10);
        allMessages.Add(msg);
        
        AudioSource pooled1 = AudioManager.Instance.GetPooledObject();
        pooled1.PlayOneShot(sfx[0]);
    }
    
}
