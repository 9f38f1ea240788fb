/*
 * Carries no data; listeners react to receiving the event type alone.
 */
namespace GameEvents
{
    public class ModifyStaminaEvent
    {
        public ModifyStaminaEvent()
        {
        }
    }
}
