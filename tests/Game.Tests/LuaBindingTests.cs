/*
 * Runs a Lua chunk on the shared LuaScriptMgr instance that builds an ItemPos through its wrap,
 * writes a field and calls a method; the chunk's return values arrive in order as an object array.
 */
using LuaInterface;
using Xunit;

namespace Game.Tests
{
    // Scripts reach the program's classes through the wraps that LuaBinder registers.
    public class LuaBindingTests
    {
        [Fact]
        public void ScriptCallsWrappedMethodsOfARealObject()
        {
            var lua = LuaScriptMgr.Instance;
            object[] r = lua.DoString(@"
local p = ItemPos.New(ITEM_ROOM.MAINBAG, 3, 4)
p.x = p.x + 10
local ok, err = pcall(function() return ItemPos.New('a') end)
return p.x, p:IsNull(), p.room == ITEM_ROOM.MAINBAG, ok, err");

            // Lua numbers come back as double, so 3 + 10 gives 13.0.
            Assert.Equal(13.0, r[0]);
            Assert.Equal(false, r[1]);
            Assert.Equal(true, r[2]);
            Assert.Equal(false, r[3]);
            Assert.Contains("ItemPos.New", (string)r[4]);
            Assert.Contains("ItemPos", LuaBinder.wrapList);
        }
    }
}
