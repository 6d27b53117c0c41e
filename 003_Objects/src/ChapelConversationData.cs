/*
 * Holds the serialized greetings, farewells and question tree, and gives ChapelConversation copies
 * through Clone so that runtime changes to Children, Used and IsAfterQuestions leave these arrays
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChapelConversationData : RaldeTra
{
    public string[] AllGreetings;
    public string[] AllFarewells;
    public ChapelConversation.ConversationIOQuestion[] AllQuestions;
    
    public void Clone(out string[] greetings, out string[] farewells, out ChapelConversation.ConversationIOQuestion[] allQuestions)
    {
        List<string> gList = new List<string>();
        foreach (string g in AllGreetings)
        {
            gList.Add(String.Copy(g));
        }
        greetings = gList.ToArray();

        List<string> fList = new List<string>();
        foreach (string f in AllFarewells)
        {
            fList.Add(String.Copy(f));
        }
        farewells = fList.ToArray();

        List<ChapelConversation.ConversationIOQuestion> qaList = new List<ChapelConversation.ConversationIOQuestion>();
        foreach (ChapelConversation.ConversationIOQuestion q in AllQuestions)
        {
            // Question.Clone copies the Children tree but shares Text, so each top-level Text
            // array is rebuilt here; child nodes keep shared Text arrays.
            ChapelConversation.ConversationIOQuestion qa = q.Clone();
            List<string> qList = new List<string>();

            foreach (string s in qa.Text)
            {
                qList.Add(String.Copy(s));
            }

            qa.Text = qList.ToArray();
            qaList.Add(qa);
        }

        allQuestions = qaList.ToArray();
    }
}
