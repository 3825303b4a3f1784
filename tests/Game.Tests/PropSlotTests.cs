using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A settlement's reward slots (UIPropItem.Init with a click action and a priority): each shows its
    // item with the count, and the slot given the topmost priority is placed first by its grid.
    public class PropSlotTests
    {
        [Fact]
        public void TopmostRewardSlotStandsFirstInItsGrid()
        {
            BootedClient.InWorld();
            var grid = new GameObject("rewardGrid").AddComponent<UIGrid>();
            UIPropItem first = Slot(grid, "prop_first"), second = Slot(grid, "prop_second");

            first.Init(Reward(2), UIPropItem.UIPropClickDo.UIPropClickDo_Show);
            second.Init(Reward(5), UIPropItem.UIPropClickDo.UIPropClickDo_Show, (uint)UIPropItemPriority.UIPriority_TopMost);
            grid.Reposition();

            Assert.Same(second.transform, grid.transform.GetChild(0));
            Assert.Equal(Vector3.zero, second.transform.localPosition);
            Assert.Equal(grid.cellWidth, first.transform.localPosition.x);
            Assert.Equal("5", second.mNumLabel.text);
            Assert.Equal("2", first.mNumLabel.text);
            Object.Destroy(grid.gameObject);
        }

        static UIPropItem Slot(UIGrid grid, string name)
        {
            var slot = new GameObject(name).AddComponent<UIPropItem>();
            slot.transform.SetParent(grid.transform, false);
            slot.mNumLabel = new GameObject("num").AddComponent<UILabel>();
            slot.mNumLabel.transform.SetParent(slot.transform, false);
            return slot;
        }

        static Item Reward(ushort count)
        {
            return new Item { info = new ItemSetting.BASICPROP_BASEDATA { szName = "reward" }, count = count };
        }
    }
}
