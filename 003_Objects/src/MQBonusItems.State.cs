using Prefabs.UI.Task_Panels.Arcade.MadQuacks;

/// <summary>The bonus items following the round: a reset clears them, a new round starts their idle animation again.</summary>
public partial class MQBonusItems
{
    private void OnMQEvent(MQMasterController.MQStateEvents state)
    {
        switch (state)
        {
            case MQMasterController.MQStateEvents.Reset:
                foreach (var item in bonusItems) item.image.gameObject.Deactivate();
                activeBonusItems.Clear();
                currentFramesCount = 0;
                break;
            case MQMasterController.MQStateEvents.Play:
                // A reset ends the idle animation for good, so the new round starts it again.
                if (SpriteIdleAnimationCO != null) StopCoroutine(SpriteIdleAnimationCO);
                SpriteIdleAnimationCO = StartCoroutine(RunSpriteIdleAnimation());
                break;
        }
    }
}
