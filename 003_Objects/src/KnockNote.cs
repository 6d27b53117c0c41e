using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Consulting;

/// <summary>
/// A falling note: it fades in until played, becomes playable when it enters a tagged track, and
/// reports a miss if it leaves a track unplayed.
/// </summary>
public partial class KnockNote : MonoBehaviour
{
    #region  Variables

    [HideInInspector] public SecretKnock_IO secretKnockHandler = null;      //Refference to the secret knock controller
    private Image knockImage = null;                                        //The image of the note
    [HideInInspector] public bool isPlayable = false;                       //Can the player play this note
    [HideInInspector] public int noteSide = 0;                              //Which side is the note on, 0 or 1
        
    private bool isPlayed = false;                                          //Has the player played the note
    private float knockAlpha = 1.0f;                                        //The alpha of the note

    #endregion
    #region  Initialization  
    void Start()
    {
        knockImage = GetComponent<Image>();
    }
    #endregion
    #region  Updates
    void FixedUpdate()
    {
        // The handler is looked up again every physics tick, including inactive parents; Mistake
        // and the trigger callbacks need it to be non-null.
        secretKnockHandler = GetComponentInParent<SecretKnock_IO>(true);

        if (!isPlayed)
        {
            //Increase the notes alpha if it has not yet been played
            if (knockAlpha < 1.0f)
            {
                // At 0.02 per tick a note rises from 0 to full opacity in 50 physics ticks.
                knockAlpha += 0.02f;
                knockImage.color = new Color(1, 1, 1, knockAlpha);
            }
        }
        else
        {
            // Once played, only the stored alpha is reset; the green color set by PlayNote stays.
            knockAlpha = 1.0f;
        }
    }
    #endregion
    #region   Note 

    public void PlayNote()
    {
        //Flag the note as pressed by the player
        knockImage.color = (Color.green);
        isPlayed = true;
    }

    public void Mistake()
    {
        secretKnockHandler.Mistake();
    }
    #endregion
    #region   Triggers 
    private void OnTriggerEnter2D(Collider2D other)
    {
        //Check if the note has entered either of the tracks
        if (other.tag == "Track1")
        {
            // The values used are 1 and 2, matching the track tags.
            noteSide = 1;
            isPlayable = true;

            // Registration happens on every track entry, so a note crossing both tracks is
            // registered twice.
            secretKnockHandler.RegisterKnockNote();
        }
        else if (other.tag == "Track2")
        {
            noteSide = 2;
            isPlayable = true;

            secretKnockHandler.RegisterKnockNote();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        //Check if the note has exited or entered either of the tracks
        if (other.tag == "Track1")
        {
            //If the note was not yet played, and the note left the track, flag as missed, else, destroy the note
            if (!isPlayed)
            {
                secretKnockHandler.MissNote();
            }

            // A note is destroyed when it leaves either track, whether it was played or not, so it
            // can report at most one miss.
            Destroy(gameObject);
        }
        else if (other.tag == "Track2")
        {
            //If the note was not yet played, and the note left the track, flag as missed, else, destroy the note
            if (!isPlayed)
            {
                secretKnockHandler.MissNote();
            }

            Destroy(gameObject);
        }
    }
    #endregion   
}
