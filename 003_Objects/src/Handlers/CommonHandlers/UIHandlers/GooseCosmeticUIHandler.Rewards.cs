using Objects;

namespace Handlers.CommonHandlers.UIHandlers
{
    public partial class GooseCosmeticUIHandler
    {
        private const string GOOSE_TYPE = "Goose";

        /// <summary>Dresses the goose in the designer's design at the index; an index out of the list changes nothing.</summary>
        public void SetGooseCosmeticDesign(GooseDesigner designer, int index)
        {
            if (designer == null || index < 0 || index >= designer.designs.Count)
                return;
            foreach (GooseDesigner.Cosmetic cosmetic in designer.designs[index].cosmetics)
                ChangeCosmeticType(cosmetic.type, cosmetic.id);
        }

        /// <summary>Shows the goose a currency reward gives.</summary>
        public void SetGoose(CurrencyInfo currency) => ChangeCosmeticType(GOOSE_TYPE, currency.id);

        /// <summary>Shows the goose or cosmetic an unlockable gives, in its slot.</summary>
        public void SetGoose(UnlockableInfo unlockable) => ChangeCosmeticType(unlockable.type.ToString(), unlockable.id);
    }
}

namespace Handlers.CommonHandlers.UIHandlers
{
    public partial class GooseCosmeticUIHandler
    {
        /// <summary>Shows the goose's skin in its variety (0 is the plain one).</summary>
        public void InitializeGooseSkin(Objects.UnlockableInfo goose, int variety)
        {
            if (goose == null)
                return;
            ChangeCosmeticType(GOOSE_TYPE, variety > 0 ? goose.id + "_" + variety : goose.id);
        }
    }
}
