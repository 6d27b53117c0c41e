/*
 * A Unity component that gives an admin panel its entry points: opening it for a user id, closing
 * it, reporting whether it is open, four ban actions and a completion callback for each.
 */
using UnityEngine;

namespace Objects.UI;

public class AdminPanelHandler : MonoBehaviour
{
	public GameObject firstSelectedObject;

	private string userId;

	public void EnableAdminPanel(string userId)
	{
	}

	public void DisableAdminPanel()
	{
	}

	/// <summary>
	/// Reports false every time, whatever has been enabled before.
	/// </summary>
	public bool IsOpen()
	{
		return false;
	}

	private void OnDisable()
	{
	}

	public void AdminVoiceBan()
	{
	}

	public void AdminSuperBan()
	{
	}

	public void AdminPermanentVoiceBan()
	{
	}

	public void AdminPermanentSuperBan()
	{
	}

	private void OnPermanentVoiceBanDone()
	{
	}

	private void OnVoiceBanDone()
	{
	}

	private void OnSuperBanDone()
	{
	}

	private void OnPermanentSuperBanDone()
	{
	}
}
