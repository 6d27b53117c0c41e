/*
 * Toggles two voice modes, super speaker and super listener, whose on or off state lives only in
 * image colors: green for on, red for off. Button handlers read those colors, flip them and report
 * the result to PhotonVoiceHandler.SetSuperSpeakChange. The Change methods repaint the images from
 * PhotonVoiceHandler.isSuperSpeak. Turning either mode on sets the other red.
 */
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Photon.Pun;

public class SuperSpeakerButtonManager : MonoBehaviour
{
    [SerializeField]
    protected EventTrigger superSpeakerButton;
    [SerializeField]
    protected Image superSpeakerImage;

    [SerializeField]
    protected EventTrigger superListenerButton;
    [SerializeField]
    protected Image superListenerImage;

    public void OnSuperSpeakerButtonDown()
    {
        // In Solo mode a green speaker cannot be switched off, and any press does nothing while
        // the listener is green; e.g. speaker red with listener green leaves both unchanged.
        if (superSpeakerImage.color == ColorHelper.greenColor 
            && GamemodeManager.instance.CurrentGameMode == GamemodeManager.EGamemode.Solo) return;
            
        if(superSpeakerImage.color == ColorHelper.greenColor && superListenerImage.color != ColorHelper.greenColor)
        {
            superSpeakerImage.color = ColorHelper.redColor;
            PhotonVoiceHandler.instance.SetSuperSpeakChange(false);
        }
        else if(superSpeakerImage.color == ColorHelper.redColor
            && superListenerImage.color != ColorHelper.greenColor)
        {
            superSpeakerImage.color = ColorHelper.greenColor;
            superListenerImage.color = ColorHelper.redColor;
            PhotonVoiceHandler.instance.SetSuperSpeakChange(true);
        }
    }

    public void OnSuperSpeakChange()
    {        
        // When super speak is off, only the speaker goes red, so the listener keeps whatever color
        // it had.
        if(PhotonVoiceHandler.instance.isSuperSpeak)
        {
            superSpeakerImage.color = ColorHelper.greenColor;
            superListenerImage.color = ColorHelper.redColor;
        }
        else{
            superSpeakerImage.color = ColorHelper.redColor;
        }
    }

    public void OnSuperListenerButtonDown()
    {
        if (superListenerImage.color == ColorHelper.greenColor 
            && GamemodeManager.instance.CurrentGameMode == GamemodeManager.EGamemode.Solo) return;

        // This mirrors the speaker handler. Switching the listener off reports true, and switching
        // it on turns the speaker red and reports false.
        if (superListenerImage.color == ColorHelper.greenColor && superSpeakerImage.color != ColorHelper.greenColor)
        {
            superListenerImage.color = ColorHelper.redColor;
            PhotonVoiceHandler.instance.SetSuperSpeakChange(true);
        }
        else if (superListenerImage.color == ColorHelper.redColor
          && superSpeakerImage.color != ColorHelper.greenColor)
        {
            superListenerImage.color = ColorHelper.greenColor;
            superSpeakerImage.color = ColorHelper.redColor;
            PhotonVoiceHandler.instance.SetSuperSpeakChange(false);
        }
    }

    public void OnSuperListenerChange()
    {
        if (!PhotonVoiceHandler.instance.isSuperSpeak)
        {
            superSpeakerImage.color = ColorHelper.redColor;
            superListenerImage.color = ColorHelper.greenColor;
        }
        else
        {
            superListenerImage.color = ColorHelper.redColor;
        }
    }
}
