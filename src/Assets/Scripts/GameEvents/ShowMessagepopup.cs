/*
 * Two event payload classes for popups: one carries a message string, the other a list of
 * inventory items to show as rewards, and each only stores its constructor argument.
 */
using System.Collections.Generic;

namespace Assets.Scripts.GameEvents
{
    public class ShowMessagepopup
    {
        public string message;
        public ShowMessagepopup( string message              )
        {
            this.message = message;
        }
    
    }
    
    public class ShowRewardPopup
    {
        public List<Inventory.Item> itemList;

        public ShowRewardPopup(List<Inventory.Item> itemList)
        {
            this.itemList = itemList;
        }
            
    }
}
