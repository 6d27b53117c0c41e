/// <summary>The parts of a body a throw can aim at (the dodgeball targets are named after them).</summary>
public enum BodyPart
{
    Head,
    Body,
    LeftArm,
    RightArm,
    LeftLeg,
    RightLeg
}
