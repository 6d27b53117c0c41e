namespace Handlers.Eagleton
{
	public partial class EagletonPressurizedDoors
	{
		/// <summary>
		/// A door's lever was destroyed (sent to every client): the door shuts and blocks the way,
		/// or with destroyed false opens again.
		/// </summary>
		public void DestroyLever(EEagletonEvent door, bool destroyed)
		{
			if (!doors.ContainsKey(door))
				return;
			doors[door].animator.SetBool("Open", !destroyed);
			doors[door].collider.enabled = destroyed;
		}

		/// <summary>The local player walks into the door's trigger, or out of it (PressurizedDoorTrigger).</summary>
		public void EnterDoorTrigger(EEagletonEvent door, bool entered)
		{
			if (doors.TryGetValue(door, out PressurizedDoor pressurizedDoor))
				LocalEnterDoorTrigger(pressurizedDoor, entered);
		}
	}
}
