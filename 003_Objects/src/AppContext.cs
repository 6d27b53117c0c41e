/*
 * Lets other code quit the running Unity application through a component method.
 */
using System;
using UnityEngine;

public class AppContext : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
