using System;

/// <summary>A claw machine's shop configuration: which machine, and its dependencies.</summary>
[Serializable]
public class ClawMachineObject
{
	public string machineKey;

	public ShopDependency dependency = new ShopDependency();

	public ShopDependency GetDependency() => dependency;
}
