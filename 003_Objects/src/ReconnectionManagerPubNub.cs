/*
 * Static holder of two long timestamps, last update and last fault, both zero at start. The three
 * setters leave them unchanged.
 */
using UnityEngine;

public static class ReconnectionManagerPubNub
{
    private static long lastUpdatedTime = 0;
    private static long lastFaultedTime = 0;

    public static void SetFriendListUpdated()
    {

    }

    public static void SetRequestSuccess()
    {

    }

    public static void SetRequestFaulted()
    {

    }
}
