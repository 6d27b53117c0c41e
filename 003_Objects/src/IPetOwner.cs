/*
 * Lets a pet find its owner's pet id, the transform to anchor to, and the owner's facing.
 */
using UnityEngine;

public interface IPetOwner
{
	string GetPetId();

	Transform GetPetAnchor();

	bool IsFacingRight();
}
