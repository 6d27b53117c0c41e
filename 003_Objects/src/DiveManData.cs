using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>The dodgeball opponent's body: the parts it has targets on.</summary>
[Serializable]
public class DiveManData
{
    /// <summary>The parts with a target (all of them unless set otherwise).</summary>
    public List<BodyPart> slots = Enum.GetValues(typeof(BodyPart)).Cast<BodyPart>().ToList();

    public bool HasSlot(BodyPart part) => slots.Contains(part);
}
