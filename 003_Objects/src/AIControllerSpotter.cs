/*
 * Keeps this AI controller's entity out of the playable list; everything else comes from
 * AIController.
 */
using GooseGoosePlugin.Engine.AI;
using UnityEngine;

public class AIControllerSpotter : AIController
{
    protected override bool AddEntityToPlayableList => false;
}
