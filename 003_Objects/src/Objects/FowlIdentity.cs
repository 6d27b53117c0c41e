/*
 * Describes a fowl's look as three slots, hat, clothes and skin, each set to Yellow or Blue
 * through the constructor.
 */
namespace Objects {
	public class FowlIdentity
	{
		public FowlIdentity(FowlIdentity.IdentityType hat, FowlIdentity.IdentityType clothes, FowlIdentity.IdentityType skin)
		{
			this.hat = hat;
			this.clothes = clothes;
			this.skin = skin;
		}
		
		public FowlIdentity.IdentityType hat;
		public FowlIdentity.IdentityType clothes;
		
		public FowlIdentity.IdentityType skin;
		
		public enum IdentityType
		{
			
			Yellow,
			
			Blue
		}
	}
}
