/*
 * Unity component that keeps an OBB downloader and a loading-scene reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DownloadObb : MonoBehaviour
{
	private IGooglePlayObbDownloader m_obbDownloader;

	public GoToLoadingScene loadingScene;

	public void CheckAndDownloadOBB()
	{
	}
}
