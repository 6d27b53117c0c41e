/*
 * Shows and hides a set of roofs by name. Entering a roof hides it and shows the rest with a fade.
 * Bird watcher mode hides or shows all roofs or named roofs. The deactivate methods switch roof
 * GameObjects on or off and show the roofs when turning them on.
 */
using Handlers.GameHandlers;
using UnityEngine;

public class SimpleRoofHandler : MonoBehaviour
{
    private void Awake()
    {
        GameHandler.onGameStarted += this.OnGameStart;
    }

    private void OnDestroy()
    {
        GameHandler.onGameStarted -= this.OnGameStart;
    }

    private void OnGameStart()
    {
    }

    /// <summary>
    /// Example with roofs A, B and C: entering B hides B and shows A and C. Leaving shows all three
    /// whatever roofName is. Every roof that shares the name is hidden.
    /// </summary>
    public void EnteringSimpleRoof(bool enterSimpleRoof, string roofName)
    {
        foreach(SimpleRoof simpleRoof in this.simpleRoofs)
        {
            if (enterSimpleRoof)
            {
                if(simpleRoof._name == roofName)
				{
                    simpleRoof.Hide(this._fadeTime);
                }
                else
				{
                    simpleRoof.Show(this._fadeTime);
                }
            }
            else
			{
                simpleRoof.Show(this._fadeTime);
            }
		}
    }

    /// <summary>
    /// No fade time is passed here, unlike in EnteringSimpleRoof.
    /// </summary>
    public void BirdWatcherActivated(bool isBirdwatcherOn)
	{
        foreach (SimpleRoof simpleRoof in this.simpleRoofs)
        {
            if(isBirdwatcherOn)
			{
                simpleRoof.Hide();
			}
			else
			{
                simpleRoof.Show();
			}
        }
	}

    /// <summary>
    /// A roof is handled once per matching name, so a name listed twice applies twice. Names that
    /// match no roof do nothing.
    /// </summary>
    public void BirdWatcherActivatedSpecific(bool isBirdwatcherOn, string[] roomNames)
    {
        for (int i = 0; i < this.simpleRoofs.Length; i++)
        {
            foreach (string roofName in roomNames)
			{
                if (simpleRoofs[i]._name == roofName)
                {
                    if (isBirdwatcherOn)
                    {
                        simpleRoofs[i].Hide();
                    }
                    else
                    {
                        simpleRoofs[i].Show();
                    }
                }
            }
        }
    }

    public void DeactivateSimpleRoofs(bool status)
    {
        // The handler's own GameObject is switched as well. Turning off only deactivates the roofs
        // and does not call Hide.
        this.gameObject.SetActive(status);
        foreach (SimpleRoof simpleRoof in this.simpleRoofs)
        {
            simpleRoof.gameObject.SetActive(status);
            if(status)
			{
                simpleRoof.Show();
			}
        }
    }

    /// <summary>
    /// Unlike DeactivateSimpleRoofs, this leaves the handler's own GameObject as it is.
    /// </summary>
    public void DeactivateSimpleRoofsSpecific(bool status, string[] roomNames)
    {
        for (int i = 0; i < this.simpleRoofs.Length; i++)
        {
            foreach (string roofName in roomNames)
            {
                if (simpleRoofs[i]._name == roofName)
                {
                    simpleRoofs[i].gameObject.SetActive(status);
                    if(status)
					{
                        simpleRoofs[i].Show();
					}
                }
            }
        }
    }

    [SerializeField]
    public SimpleRoof[] simpleRoofs;

    [SerializeField]
    public float _fadeTime;
}
