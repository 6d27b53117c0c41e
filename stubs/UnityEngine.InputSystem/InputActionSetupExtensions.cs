// Stand-in for UnityEngine.InputSystem.InputActionSetupExtensions: adding bindings to an action in code.
namespace UnityEngine.InputSystem
{
    public static class InputActionSetupExtensions
    {
        /// <summary>The binding just added (the real API returns it to chain more settings).</summary>
        public struct BindingSyntax
        {
            public readonly InputAction action;
            public readonly int bindingIndex;

            public BindingSyntax(InputAction action, int bindingIndex)
            {
                this.action = action;
                this.bindingIndex = bindingIndex;
            }
        }

        public static BindingSyntax AddBinding(this InputAction action, string path, string interactions = null, string processors = null, string groups = null)
        {
            action.bindingList.Add(new InputBinding(path, action.name, groups, processors, interactions));
            return new BindingSyntax(action, action.bindingList.Count - 1);
        }
    }
}
