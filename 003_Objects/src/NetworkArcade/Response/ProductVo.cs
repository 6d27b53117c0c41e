namespace NetworkArcade.Response
{
	/// <summary>A store product as the arcade's backend describes it.</summary>
	public class ProductVo
	{
	}
}
