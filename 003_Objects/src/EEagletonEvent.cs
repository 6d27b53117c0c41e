/// <summary>
/// Byte-backed codes, grouped by name prefix but numbered straight through from 0 to 21; inserting
/// into a group shifts every later code.
/// </summary>
public enum EEagletonEvent : byte
{
	Substation_LightOn,
	Substation_LightOff,
	Cleanser_TargetInRange,
	Cleanser_TargetOutOfRange,
	Cleanser_OpenedIO,
	Cleanser_ClosedIO,
	Cleanser_NewTarget,
	Cleanser_NoTarget,
	Cleanser_Cooldown,
	Cleanser_TestStarted,
	Cleanser_TestFinished,
	Phone_Interaction,
	Phone_List,
	Misc_HotWireCar,
	Misc_ChalkboardInit,
	Dojo_Open,
	Dojo_Pickup_Pizza,
	Dojo_Spawn_Pizza,
	Dojo_Play_Step_Complete_Sound,
	PressurizedDoors_LabTrigger,
	PressurizedDoors_RadioTrigger,
	Bus_Spawn
}
