/*
 * Runs a scripted chat inside a task panel: a greeting, player questions and replies are queued as
 * messages, each with its own TextMeshPro object, and revealed a few characters per FixedUpdate
 * tick with optional chatter sounds. When a message finishes, FixedUpdate picks the next reply
 * bubbles, queues follow-up messages and may start the Hang, ForceFarewell or ForceGoodbye
 * coroutines. SendQuestion, NextStep and StartQuestion walk a question tree that Awake builds from
 * a cloned copy of the serialized data, tracking progress in questionIndex and bubbleQuestions.
 * AddMessage only appends to the shared allMessages list, and FixedUpdate does all the revealing
 * against the shared lastChar clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Prefabs.UI.Task_Panels.Common;

public partial class ChapelConversation : TaskPanel
{
    /// <summary>
    /// Normal messages go under verticalLayout in black; Response and Goodbye go under responses in
    /// bold blue. FixedUpdate also branches on the type when a message finishes: Goodbye starts
    /// Hang, Response can start ForceFarewell, and Normal can start ForceGoodbye.
    /// </summary>
    public enum MessageType
    {
        Normal,
        Response,
        Goodbye
    }

    /// <summary>
    /// One queued chat line. Text is the full string and Tmp shows the revealed prefix; FixedUpdate
    /// ignores the message until Time.time reaches StartTime, then reveals more whenever the time
    /// since lastChar reaches Delay.
    /// </summary>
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

    /// <summary>
    /// A node of the question tree. Text holds wordings (SendQuestion sends the first), Children
    /// holds follow-ups, NextStep sets Used on the node it advances from, and IsAfterQuestions
    /// marks the node that Awake links after every player answer.
    /// </summary>
    [Serializable]
    public class ConversationIOQuestion
    {
        public bool SaidByPlayer;
        public string[] Text;
        public ConversationIOQuestion[] Children;
        public bool IsAfterQuestions;
        public bool Used;

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so Text stays shared while Children is rebuilt
        /// by cloning each child recursively; a null Children comes back as an empty array.
        /// </summary>
        public ConversationIOQuestion Clone()
        {
            ConversationIOQuestion retVal = (ConversationIOQuestion)MemberwiseClone();
            List<ConversationIOQuestion> children = new List<ConversationIOQuestion>();
            if (Children != null)
            {
                foreach (ConversationIOQuestion q in Children)
                {
                    children.Add(q.Clone());
                }
            }
            retVal.Children = children.ToArray();
            return retVal;
        }
    }

    [SerializeField]
    private ChapelConversationData conversationData;
    [SerializeField]
    private VerticalLayoutGroup verticalLayout;
    [SerializeField]
    private GameObject[] responseObjects;
    [SerializeField]
    private GameObject responses;

    [SerializeField]
    private AudioClip[] sfx;
    [SerializeField]
    private AudioClip[] chatterNoises;

    [SerializeField]
    private string TranslationPreKey;

    [SerializeField]
    public bool Courtesan;

    private string[] allGreetings;
    private string[] allFarewells;
    private ConversationIOQuestion[] allQuestions;

    private bool isWritingText;
    private List<ConversationIOMessage> allMessages = new List<ConversationIOMessage>();
    /// <summary>
    /// Time.time of the last tick in which a message's Delay had elapsed; every message's Delay is
    /// measured from this one shared value.
    /// </summary>
    private float lastChar;

    /// <summary>
    /// Index into bubbleQuestions; -1 means no step taken yet, and StartQuestion pre-increments it
    /// to choose from allQuestions.
    /// </summary>
    private int questionIndex;
    private KeyValuePair<ConversationIOQuestion, string>[] bubbleQuestions;
    private bool newBubblesNeeded;
    private ConversationIOQuestion[] newBubbles;

    /// <summary>
    /// Counts messages that finished revealing, not questions: the first completion shows the
    /// responses panel, and a later Normal completion starts ForceGoodbye.
    /// </summary>
    private int questionsAsked;

    protected override void Awake()
    {
        base.Awake();

        conversationData.Clone(out allGreetings, out allFarewells, out allQuestions);

        // Each question gets a player-side copy whose only child is the first IsAfterQuestions
        // question (null if none is marked), so the tree reads question, player answer, then
        // after-question.
        ConversationIOQuestion[] answeredQuestions = new ConversationIOQuestion[allQuestions.Length];
        for (int i = 0; i < answeredQuestions.Length; i++)
        {
            answeredQuestions[i] = allQuestions[i].Clone();
            answeredQuestions[i].SaidByPlayer = true;
            answeredQuestions[i].Children = new[] { Array.Find(allQuestions, x => x.IsAfterQuestions) };
        }

        // Each original question now leads only to its own player-side copy, built from the same
        // index.
        for (int i = 0; i < allQuestions.Length; i++)
        {
            allQuestions[i].Children = new[] { answeredQuestions[i] };
        }
    }

    /// <summary>
    /// Each enable starts a new call with a random greeting; messages from an earlier call are not
    /// removed here.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        StartCall();
    }

    private void FixedUpdate()
    {
        float currentTime = Time.time;
        float timeDiff = currentTime - lastChar;
        // allMessages is copied first because finishing a message calls AddMessage, which appends
        // to the list during this loop; the gap above is computed once per tick for all messages.
        ConversationIOMessage[] msgs = allMessages.ToArray();

        foreach (ConversationIOMessage msg in msgs)
        {
            if (currentTime >= msg.StartTime)
            {
                if (!msg.StartedDrawing)
                {
                    msg.StartedDrawing = true;
                }

                if (timeDiff >= msg.Delay)
                {
                    if (msg.Tmp.text.Length < msg.Text.Length)
                    {
                        // Two counted characters per tick, except for a non-Response one-character
                        // message made of '.', '?', '!' or '-', which gets one.
                        int mod = (msg.Type == MessageType.Response || msg.Text.Length >= 2 || (msg.Text.Length == 1 && !".?!-".Contains(msg.Text[0]))) ? 2 : 1;
                        int chars = mod;

                        if ((chatterNoises != null) && (chatterNoises.Length > 0))
                        {
                            bool playSound = true;

                            // The sound depends on the message's start, not on the character being
                            // revealed: text of three or more characters starting with '..' is
                            // judged by its third character. It plays only when that character is
                            // a capital A to Z (65 to 90), so '..Hi' plays and '...Hello' does
                            // not.
                            if (msg.Text.Length >= 1)
                            {
                                if (msg.Text.Length >= 2)
                                {
                                    if ((msg.Text.Substring(0, 2) == "..") && (msg.Text.Length >= 3))
                                    {
                                        playSound = false;
                                    }
                                }

                                int c = (playSound) ? Mathf.Clamp(msg.Text[0], 0, 127) : Mathf.Clamp(msg.Text[2], 0, 127);
                                playSound = ((c >= 65) && (c <= 90));
                            }
                            else
                            {
                                playSound = false;
                            }

                            if (playSound)
                            {
                                AudioManager.PlaySFX(chatterNoises[0], 0.6f, Mathf.Lerp(1f, 2f, UnityEngine.Random.value));
                            }
                        }

                        if (chars > (msg.Text.Length - msg.Tmp.text.Length))
                        {
                            chars = 1;
                        }

                        // Reveals one character per pass; characters from ';.,:!? _-' do not use
                        // up the count, except a one-count message's first character and any
                        // message's last character. With a count of 2, 'Hi, there' shows 'Hi' on
                        // one tick and 'Hi, th' on the next.
                        while ((msg.Text.Length > msg.Tmp.text.Length) && (chars > 0))
                        {
                            int idx = msg.Tmp.text.Length;
                            bool skipChar = (((mod == 1) && (msg.Tmp.text.Length == 0)) || (msg.Tmp.text.Length == (msg.Text.Length - 1))) ? false : (";.,:!? _-".Contains(msg.Text[idx]));

                            if (!skipChar)
                            {
                                --chars;
                            }
                            if ((idx < msg.Text.Length) && (idx >= 0))
                            {
                                msg.Tmp.text = msg.Text.Substring(0, idx + 1);
                            }

                            if (msg.Tmp.text.Length >= msg.Text.Length)
                            {
                                chars = 0;
                                lastChar = currentTime;
                                isWritingText = false;
                                ++questionsAsked;
                                if (questionsAsked == 1)
                                {
                                    if (responses != null)
                                    {
                                        responses.SetActive(true);
                                    }
                                }
                                // Add new conversation answers
                                ConversationIOQuestion[] children = (
                                    (msg.Type != MessageType.Response) ?
                                        Array.FindAll(allQuestions, q => q.SaidByPlayer) :
                                        Array.FindAll(allQuestions, q => q.Children.First().Text.Contains(msg.Text)));
                                // After a Normal or Goodbye message the bubbles are all
                                // player-side questions; after a Response they are the questions
                                // whose first child has a wording equal to the finished text.
                                // InitiateResponseBubbles also resets questionIndex to -1.
                                InitiateResponseBubbles(children);
                                // Queues two Response messages: the first farewell after a
                                // Response (otherwise '...') with up to 5 s delay, then '...' with
                                // up to 0.2 s. They pass through this same completion block when
                                // they finish.
                                AddMessage(
                                    new ConversationIOMessage
                                    {
                                        Text = ((msg.Type != MessageType.Response) ? "..." : allFarewells.First()),
                                        Delay = UnityEngine.Random.value * 5f,
                                        Type = MessageType.Response
                                    });
                                AddMessage(
                                    new ConversationIOMessage
                                    {
                                        Text = "...",
                                        Delay = UnityEngine.Random.value * 0.2f,
                                        Type = MessageType.Response
                                    });
                                // Goodbye hangs up; a Response when every non-after question is
                                // Used forces a farewell; a Normal message finishing after an
                                // earlier completion forces goodbye.
                                if (msg.Type == MessageType.Goodbye)
                                {
                                    newBubblesNeeded = false;
                                    StartCoroutine(Hang());
                                }
                                else if ((msg.Type == MessageType.Response) && (Array.FindAll(allQuestions, q => (!q.IsAfterQuestions && q.Used)).Length == Array.FindAll(allQuestions, q => !q.IsAfterQuestions).Length))
                                {
                                    StartCoroutine(ForceFarewell());
                                }
                                else if ((msg.Type == MessageType.Normal) && (questionsAsked > 1))
                                {
                                    StartCoroutine(ForceGoodbye());
                                }
                            }
                        }
                    }
                    // Runs on each tick where this message's Delay elapsed; later messages in the
                    // same tick still compare against the gap computed at the top.
                    lastChar = currentTime;
                }
            }
        }
    }

    public void StartCall()
    {
        // One second in the past, so a greeting with a Delay of up to 1 s starts revealing on the
        // first tick.
        lastChar = Time.time - 1f;
        isWritingText = true;
        questionsAsked = 0;

        if (responses != null)
        {
            responses.SetActive(false);
        }

        // Add greetings
        int midx = UnityEngine.Random.Range(0, allGreetings.Length);
        string greeting = allGreetings[midx];

        // Delay scales with length: a 40-character greeting waits 0.4 s between reveal ticks.
        // allGreetings must not be empty.
        AddMessage(
            new ConversationIOMessage
            {
                Text = greeting,
                Delay  = (greeting.Length * 0.01f),
                Type = MessageType.Normal
            });
    }

    public void SendQuestion(int idx)
    {
        // Ignored while isWritingText is true, which lasts until the first message finishes.
        if (isWritingText)
            return;

        var q = allQuestions[idx];
        if (q == null)
            return;

        AddMessage(new ConversationIOMessage
        {
            Text = q.Text.First(),
            StartTime = Time.time + 1f,
            Delay = 0.02f,
            Type = MessageType.Response
        });

        if (responseObjects != null)
        {
            foreach (GameObject go in responseObjects)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        NextStep(allQuestions[idx]);
    }

    private void NextStep(ConversationIOQuestion parent, string valueOverride = "")
    {
        // With a parent, only bubble entries keyed by that question are kept and mapped to the
        // same object in allQuestions; without one, every bubble's question is taken.
        ConversationIOQuestion[] toAsk = (parent != null) ? bubbleQuestions.Where(q => parent == q.Key).Select(kv => allQuestions.Where(qq => qq == kv.Key).First()).ToArray() : bubbleQuestions.Select(kv => kv.Key).ToArray();

        // When nothing is left to ask, it forces goodbye only if no messages remain and
        // questionIndex has reached the end of allQuestions; otherwise it just returns.
        if (toAsk.Length == 0)
        {
            if ((allMessages.Count == 0) && ((questionIndex + 1) >= allQuestions.Length))
            {
                StartCoroutine(ForceGoodbye());
            }
            return;
        }

        if (parent != null)
        {
            parent.Used = true;
        }

        // Once StartQuestion has passed step 9, newBubbles are offered instead of another
        // question, as long as questionIndex is below Length - 2.
        if (newBubblesNeeded && (questionIndex < (allQuestions.Length - 2)))
        {
            // The cloned after-question in the last slot is reset to unused and flagged
            // IsAfterQuestions, and the first slot replaces the last entry of allQuestions.
            newBubbles.Last().Used = false;
            newBubbles.Last().IsAfterQuestions = true;
            allQuestions[(allQuestions.Length - 1)] = newBubbles.First();

            InitiateResponseBubbles(newBubbles);
            newBubblesNeeded = false;
        }
        else
        {
            // StartQuestion calls back into NextStep, so the two alternate until a step finds
            // nothing to ask.
            StartQuestion();
        }
    }

    private void StartQuestion()
    {
        // The current bubble supplies the parent question and its chosen wording; at index -1 both
        // are null and bubbleQuestions is not read.
        ConversationIOQuestion parent = ((questionIndex >= 0) ? bubbleQuestions[questionIndex].Key : null);
        string text = ((questionIndex >= 0) ? bubbleQuestions[questionIndex].Value : null);
        bool isPlayer = parent != null && (parent.SaidByPlayer);

        if (parent != null)
        {
            // Destroy previous answered question that didn't get an answer
            ChapelConversation.ConversationIOMessage[] allMsgs = allMessages.ToArray();
            foreach (ChapelConversation.ConversationIOMessage msg in allMsgs)
            {
                if (msg.Text.Contains("-----"))
                {
                    allMessages.Remove(msg);
                    UnityEngine.Object.Destroy(msg.Tmp.gameObject);
                }
            }
        }
        // A player-side parent shows its answer: the chosen wording, or else its first child's
        // first wording, starting between 0.2 s early and 0.4 s late.
        if ((parent != null) && isPlayer)
        {
            AddMessage(
                new ConversationIOMessage
                {
                    Text = ((text != null) ? text : (parent.Children.First().Text as string[]).First()),
                    StartTime = Time.time - 0.2f + UnityEngine.Random.value * 0.6f,
                    Delay = 0.02f,
                    Type = MessageType.Response
                });

            // At most five messages are kept, oldest destroyed first; with seven, two are removed.
            while (allMessages.Count > 5)
            {
                ConversationIOMessage msg = allMessages[0];
                allMessages.RemoveAt(0);
                UnityEngine.Object.Destroy(msg.Tmp.gameObject);
            }
        }

        ConversationIOQuestion question = null;
        newBubblesNeeded = false;
        newBubbles = new ConversationIOQuestion[] {
            null,
            Array.FindAll(allQuestions, q => q.IsAfterQuestions).First().Clone() };

        // Pre-increment, so from -1 the first step uses allQuestions[0]. Steps 0 to 8 use that
        // index, step 9 uses allQuestions[9] or, with Courtesan set, the second-to-last question,
        // and any later step uses the second-to-last question and requests new bubbles.
        switch (++questionIndex)
        {
            case 0:
                question = allQuestions[0];
                break;
            case 1:
                question = allQuestions[1];
                break;
            case 2:
                question = allQuestions[2];
                break;
            case 3:
                question = allQuestions[3];
                break;
            case 4:
                question = allQuestions[4];
                break;
            case 5:
                question = allQuestions[5];
                break;
            case 6:
                question = allQuestions[6];
                break;
            case 7:
                question = allQuestions[7];
                break;
            case 8:
                question = allQuestions[8];
                break;
            case 9:
                question = (!Courtesan) ? allQuestions[9] : allQuestions[allQuestions.Length - 2];
                break;
            default:
                question = allQuestions[allQuestions.Length - 2];
                newBubblesNeeded = true;
                break;
        }

        // With Courtesan set, allQuestions[9] is never offered; otherwise the chosen question
        // becomes the only bubble, paired with the current wording.
        if ((question != null) && !(Courtesan && (question == allQuestions[9])))
        {
            bubbleQuestions = new[] { new KeyValuePair<ConversationIOQuestion, string>(question, text) };
        }
        else
        {
            bubbleQuestions = null;
        }

        // NextStep gets the parent when it is player-side or when the new bubble's first wording
        // starts with 'Do you agree to the agreed'; otherwise it gets no parent and takes every
        // bubble.
        NextStep((isPlayer || ((bubbleQuestions != null) && (bubbleQuestions[0].Key != null) && bubbleQuestions[0].Key.Text[0].StartsWith("Do you agree to the agreed"))) ? parent : null, ((!isPlayer || (parent == null)) ? "" : text));
    }

    public void InitiateResponseBubbles(ConversationIOQuestion parent)
    {
        InitiateResponseBubbles(allQuestions.Where(a => a.Children.Contains(parent)).ToArray());
    }

    public void InitiateResponseBubbles(ConversationIOQuestion[] parents)
    {
        // One pair per wording, so two questions with 2 and 3 wordings give 5 pairs; the reset
        // index makes the next StartQuestion begin at allQuestions[0].
        List<KeyValuePair<ConversationIOQuestion, string>> kvTmpList = new List<KeyValuePair<ConversationIOQuestion, string>>();
        foreach (var x in parents)
        {
            foreach (string s in x.Text)
            {
                kvTmpList.Add(new KeyValuePair<ConversationIOQuestion, string>(x, s));
            }
        }

        bubbleQuestions = kvTmpList.ToArray();
        questionIndex = -1;
    }

    public void DisableResponseBubbles()
    {
        bubbleQuestions = null;
        questionIndex = -1;
    }

    public void ClearAllMessages()
    {
        // Entries with a null Tmp are skipped, and the list is emptied either way.
        foreach (ConversationIOMessage msg in allMessages)
        {
            if (msg.Tmp == null)
                continue;

            UnityEngine.Object.Destroy(msg.Tmp.gameObject);
        }
        allMessages.Clear();
    }

    public void AddMessage(ConversationIOMessage msg)
    {
        // Create TMP object
        GameObject go = new GameObject();
        RectTransform rt = go.AddComponent<RectTransform>();
        TextMeshProUGUI tmp = go.AddComponent<TextMeshProUGUI>();

        // Width is zeroed before parenting, then set to 750 by 300 once the font settings are
        // applied.
        Vector2 size = rt.sizeDelta;
        size.x = 0f;
        rt.sizeDelta = size;

        switch (msg.Type)
        {
            default:
                rt.SetParent(verticalLayout.transform);
                tmp.faceColor = Color.black;
                tmp.fontStyle = FontStyles.Normal;
                break;
            case MessageType.Goodbye:
            case MessageType.Response:
                rt.SetParent(responses.transform);
                tmp.faceColor = Color.blue;
                tmp.fontStyle = FontStyles.Bold;
                break;
        }

        // The default font size is divided by 1.1, so 36 becomes about 32.7.
        tmp.font = ThemeColors.DefaultFontAsset;
        tmp.fontSize /= 1.1f;
        tmp.enableWordWrapping = true;

        size.x = 750f;
        size.y = 300f;
        rt.sizeDelta = size;

        // Once the message is in allMessages, FixedUpdate reveals it from its StartTime.
        msg.Tmp = tmp;
        allMessages.Add(msg);
    }
}
