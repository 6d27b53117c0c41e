/// <summary>Starting a ripple of a size.</summary>
public partial class RippleEffect
{
    /// <summary>The size of the last ripple started.</summary>
    public float RippleSize { get; private set; }

    /// <summary>Shows the effect and starts a ripple of the size.</summary>
    public void InitRipple(float size)
    {
        RippleSize = size;
        gameObject.SetActive(true);
        enabled = true;
        Play();
    }
}
