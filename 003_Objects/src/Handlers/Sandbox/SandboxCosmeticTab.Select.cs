using System;

namespace Handlers.Sandbox
{
    /// <summary>What a cosmetic tab shows: its group's key, the category inside it, and whether that category is new.</summary>
    public readonly struct UIGroupKeyword
    {
        public readonly string groupKey;

        public readonly string category;

        public readonly bool isNew;

        public UIGroupKeyword(string groupKey, string category, bool isNew)
        {
            this.groupKey = groupKey;
            this.category = category;
            this.isNew = isNew;
        }

        public override string ToString() => groupKey + "/" + category;
    }

    public partial class SandboxCosmeticTab
    {
        /// <summary>Raised when the tab shows the cosmetics of a group and category.</summary>
        public event Action<SandboxCosmeticTab, UIGroupKeyword> OnCosmeticSelected;

        /// <summary>The group and category the tab shows.</summary>
        public UIGroupKeyword SelectedKeywords { get; private set; }

        /// <summary>Shows the cosmetics of the group and category: the inner tab of the category is turned on.</summary>
        public void SelectCosmetic(UIGroupKeyword keywords)
        {
            SelectedKeywords = keywords;
            SetInnerTabActive(keywords.category);
            OnCosmeticSelected?.Invoke(this, keywords);
        }
    }
}
