/*
 * Grades three multiplication papers by reading the numbers the panel shows. The test first gives
 * a wrong mark, then a correct answer that must be ignored while the buttons are locked. It then
 * gives three correct answers, after which the panel deactivates and completes.
 */
using TMPro;
using Tests.Prefabs;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GradePapers_IOTests
    {
        /// <summary>
        /// Example: top 3, bottom 4 and answer 12 gives true; answer 13 gives false.
        /// </summary>
        static bool Right(TMP_Text top, TMP_Text bottom, TMP_Text answer) => int.Parse(top.text) * int.Parse(bottom.text) == int.Parse(answer.text);

        [Fact]
        public void MarkingEachPaperRightAdvancesAWrongMarkLocksTheButtonsAndTheLastPaperClosesThePanel()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GradePapers_IO>(out var go);
            var (top, bottom, answer) = (kit.Text("top", go.transform), kit.Text("bottom", go.transform), kit.Text("answer", go.transform));
            Set(panel, "numberOfPapers", 3);
            Set(panel, "topNumberText", top);
            Set(panel, "bottomNumberText", bottom);
            Set(panel, "answerNumberText", answer);
            Set(panel, "wrongButton", kit.Add<Button>("wrong", go.transform));
            Set(panel, "correctButton", kit.Add<Button>("correct", go.transform));
            Set(panel, "sfx", go.AddComponent<SfxGroup>());
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Answering the opposite of Right produces a wrong mark whatever numbers the paper
            // shows.
            panel.CheckAnswer(!Right(top, bottom, answer));
            Frames.Wait(0.1f);
            // This correct answer comes while the buttons are still locked after the wrong mark,
            // so the paper index stays at 0.
            panel.CheckAnswer(Right(top, bottom, answer));
            Assert.Equal(0, (byte)Get(panel, "currentPaperIndex"));
            Frames.Wait(0.5f);

            for (int paper = 0; paper < 3; paper++)
            {
                Assert.True(go.activeInHierarchy);
                Assert.False(round.IsCompleted);
                panel.CheckAnswer(Right(top, bottom, answer));
                // Each paper gets 0.6 s before the next answer is read from the texts.
                Frames.Wait(0.6f);
            }
            Assert.False(go.activeInHierarchy);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
