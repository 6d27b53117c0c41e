/*
 * Controls a torch that can be lit, put out, and opened in a torch-light panel by dragging. Init
 * must run before use: it registers the torch with InteractablesManager under its index, caches
 * the animator parameter hash, and gives the Interactable pick, mouse-offset and medical pick-up
 * actions, adding any that are missing. Light and Extinguish return early when the torch is
 * already in the requested state; otherwise they switch the fire animation and the Light component
 * together with a sound. ResetToDefaultState puts the torch out first, then relights campfires and
 * restarts their four fire loops, and relights other torches only at game start.
 */
using System;
using System.Linq;
using Velnodex.Interactables;
using APIs.DragAndDrop;
using UnityEngine;

public partial class MayanTorch : MonoBehaviour
{
    private int isTorchOnHash;
    [NonSerialized] public bool isLit;
    [SerializeField] private Animator fireAnimator;
    public bool isCampfire;

    private FixMayanLights torchLightPanel;
    private Interactable interactable;
    private int torchIndex;
    public void Init (int _torchIndex, FixMayanLights _torchLightPanel)
    {
        interactable = GetComponent<Interactable>();
        torchIndex = _torchIndex;
        torchLightPanel = _torchLightPanel;
        InteractablesManager.Instance.RegisterMayanTorch(this, _torchIndex);
        // Light and Extinguish use this cached hash, so Init has to run before them.
        isTorchOnHash = Animator.StringToHash("IsTorchOn");
        var pickInteract = interactable.InteractActions.FirstOrDefault(a => a is PickInteract);
        if (pickInteract == null)
        {
            pickInteract = gameObject.AddComponent<PickInteract>();
            interactable.AddInteract(pickInteract);
        }

        // The cast also accepts a null result, which then leads into the add branch.
        var offsetInteract = (MouseOffsetInteract)interactable.InteractActions.FirstOrDefault(a => a is MouseOffsetInteract);
        if (offsetInteract == null)
        {
            offsetInteract = gameObject.AddComponent<MouseOffsetInteract>();
            interactable.AddInteract(offsetInteract);
        }

        var commMedPickInteract =
            (VelnodexObjectMedicalPickUp)(interactable.InteractActions.FirstOrDefault(a => a is VelnodexObjectMedicalPickUp));
        if (commMedPickInteract == null)
        {
            commMedPickInteract = gameObject.AddComponent<VelnodexObjectMedicalPickUp>();
            interactable.AddInteract(commMedPickInteract);
        }

        //Remove default OpenPlayerPanel action
        commMedPickInteract.OnDragToPanel.RemoveAllListeners();
        //Called when the Player 'OPENS' the PlayerPanel
        commMedPickInteract.OnDragToPanel.AddListener(OpenTorchPanel);
        // Listeners run after OpenTorchPanel, so opening the panel also clears the local player's
        // medical flag.
        commMedPickInteract.OnDragToPanel.AddListener(() => InteractablesManager.Instance.localPlayerMedical = false);
    }

    private void OpenTorchPanel()
    {
        // The panel is told which torch it serves before it opens.
        torchLightPanel.SetCurrentIndex(torchIndex, this);
        torchLightPanel.Open();
    }

    public void Extinguish()
    {
        if ( ! isLit)
        {
            return;
        }

        isLit = false;
        var pos = transform.position;
        // Only putting the torch out plays a particle effect; lighting has no particles.
        AnimatedEffectsParticles.Instance.PlayParticle(EAnimatedEffect.TorchSmoke, pos);
        
        AudioManager.Instance.PlayOneShotFromList(Sound.RevolutionTorch, pos , false);
        fireAnimator.SetBool(isTorchOnHash, false);
        gameObject.GetComponent<Light>().enabled = false;
    }

    public void Light( bool remote = false)
    {
        if (isLit)
        {
            return;
        }

        isLit = true;
        var pos = transform.position;
        AudioManager.Instance.PlayOneShotFromList(Sound.RevolutionTorch, pos, false);
        fireAnimator.SetBool(isTorchOnHash, true);
        gameObject.GetComponent<Light>().enabled = true;
        // Lighting disables the Scalable component, and Extinguish does not turn it back on.
        var scalable = GetComponent<Scalable>();
        scalable.enabled = false;

        // A remote light clears the local player's medical flag, just as opening the panel does.
        if (remote)
        {
            InteractablesManager.Instance.localPlayerMedical = false;
        }
    }

    public void ResetToDefaultState(bool gameStart)
    {
        // Putting the torch out first lets the Light call below run in full, since Light returns
        // early on a lit torch.
        Extinguish();
        if (isCampfire)
        {
            Light();
            // All four fire loop channels are stopped, then started again with the same sound,
            // start time Time.time and no pitch variation.
            AudioManager.Instance.StopLoopSound(AudioManager.CustomLoopAudio.RevolutionFire, pitchVariation:0);
            AudioManager.Instance.StopLoopSound(AudioManager.CustomLoopAudio.RevolutionFire2, pitchVariation:0);
            AudioManager.Instance.StopLoopSound(AudioManager.CustomLoopAudio.RevolutionFire3, pitchVariation:0);
            AudioManager.Instance.StopLoopSound(AudioManager.CustomLoopAudio.RevolutionFire4, pitchVariation:0);
            AudioManager.Instance.PlayLoopSound(Sound.RevulotionFire, AudioManager.CustomLoopAudio.RevolutionFire, pitchVariation: 0, startTimeSeconds: Time.time);
            AudioManager.Instance.PlayLoopSound(Sound.RevulotionFire, AudioManager.CustomLoopAudio.RevolutionFire2, pitchVariation: 0, startTimeSeconds: Time.time);
            AudioManager.Instance.PlayLoopSound(Sound.RevulotionFire, AudioManager.CustomLoopAudio.RevolutionFire3, pitchVariation: 0, startTimeSeconds: Time.time);
            AudioManager.Instance.PlayLoopSound(Sound.RevulotionFire, AudioManager.CustomLoopAudio.RevolutionFire4, pitchVariation: 0, startTimeSeconds: Time.time);
        }
        else
        {
            // Torches that are not campfires stay out on a reset unless gameStart is true.
            if (gameStart)
            {
                Light();
            }
        }

    }
}
