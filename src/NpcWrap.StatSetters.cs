/*
 * Lets Lua scripts write fields or properties of an Npc object through a set of static callbacks
 * the Lua VM calls by native function pointer. Every setter takes the same path: it maps stack
 * slot 1 back to its C# object and casts it to Npc. When that gives null, it raises a Lua error
 * whose wording depends on whether slot 1 is a table. Otherwise it converts stack slot 3 to the
 * member's type and assigns it. Numbers are truncated to int or narrowed to float, flags are read
 * as booleans, and MagicAttrib and CMD_PARAM values are fetched as C# objects. No state is shared
 * between setters apart from the Lua state pointer each receives.
 */
using System;
using LuaInterface;

public partial class NpcWrap
{
	/// <summary>
	/// The attribute marks this static method as a reverse P/Invoke target, so on ahead-of-time
	/// platforms native Lua code can call it through a LuaCSFunction pointer; every setter below
	/// carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lifeReplenish(IntPtr L)
	{
		// Slot 1 holds the receiver of the assignment; GetLuaObject turns it back into the C#
		// object it wraps, and the code treats a null result as "no usable Npc".
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		// An `as`-free cast: if slot 1 maps to a non-null object of another type, this throws
		// InvalidCastException instead of reaching the Lua error branch below.
		Npc self = (Npc)obj;
		if (self == null)
		{
			// The Lua type of slot 1 only chooses the message: a table means a plain Lua table was
			// indexed for a member it lacks, while nil or any other type is reported as indexing a
			// nil value.
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lifeReplenish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lifeReplenish on a nil value");
			}
		}
		// The new value comes from slot 3; slot 2 is not read by any setter here. The double from
		// GetNumber is truncated toward zero, so 7.9 stores 7 and -7.9 stores -7.
		self.lifeReplenish = (int)LuaScriptMgr.GetNumber(L, 3);
		// A Lua C function returns how many results it pushed; a setter pushes none, so 0 tells
		// Lua to take no return values.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentLifeReplenish(IntPtr L)
	{
		// The lookup and error branch are copied inline in each setter, so a change to the error
		// handling has to be made in every method of this class part.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentLifeReplenish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentLifeReplenish on a nil value");
			}
		}
		// Same int truncation as lifeReplenish: a script writing 4.5 stores 4.
		self.currentLifeReplenish = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentLifeReplenishPercent(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentLifeReplenishPercent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentLifeReplenishPercent on a nil value");
			}
		}
		// Although the member name ends in Percent, the value is still cast to int, so 12.75 is
		// stored as 12; any fraction a script passes is dropped, not rounded.
		self.currentLifeReplenishPercent = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_manaMax(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name manaMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index manaMax on a nil value");
			}
		}
		// C# casts double to int unchecked here, so a value outside the int range, such as 3e9,
		// leaves an unspecified int rather than raising an error.
		self.manaMax = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_manaMaxAddP(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name manaMaxAddP");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index manaMaxAddP on a nil value");
			}
		}
		// Truncation also applies to negative input: -0.5 becomes 0, not -1.
		self.manaMaxAddP = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentManaMax(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentManaMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentManaMax on a nil value");
			}
		}
		// currentManaMax is written directly from slot 3; nothing here compares it with manaMax or
		// manaMaxAddP.
		self.currentManaMax = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentMana(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentMana");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentMana on a nil value");
			}
		}
		// currentMana is assigned as given, with no bounds check against currentManaMax in this
		// setter, so 150 stays 150 even if currentManaMax is 100.
		self.currentMana = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_manaReplenish(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name manaReplenish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index manaReplenish on a nil value");
			}
		}
		// Same slot-3 truncation path as the other int setters: 2.999 stores 2.
		self.manaReplenish = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentManaReplenish(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentManaReplenish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentManaReplenish on a nil value");
			}
		}
		// Only the Npc found in slot 1 is changed; no other object is touched by this call.
		self.currentManaReplenish = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_staminaMax(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name staminaMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index staminaMax on a nil value");
			}
		}
		// staminaMax follows the int path; nothing here recomputes currentStaminaMax after the
		// write.
		self.staminaMax = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_staminaMaxAddP(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name staminaMaxAddP");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index staminaMaxAddP on a nil value");
			}
		}
		// 15.9 written from Lua becomes 15 after truncation.
		self.staminaMaxAddP = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentStaminaMax(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentStaminaMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentStaminaMax on a nil value");
			}
		}
		// Written independently of staminaMax and staminaMaxAddP; this setter does not derive it
		// from them.
		self.currentStaminaMax = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentStamina(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentStamina");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentStamina on a nil value");
			}
		}
		// currentStamina is set as passed; no clamping to currentStaminaMax happens in this
		// method.
		self.currentStamina = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_staminaReplenish(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name staminaReplenish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index staminaReplenish on a nil value");
			}
		}
		// The message strings carry the member name, so the Lua error points at staminaReplenish
		// when slot 1 is not an Npc.
		self.staminaReplenish = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentStaminaReplenish(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentStaminaReplenish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentStaminaReplenish on a nil value");
			}
		}
		// Fractions are dropped: 0.9 stores 0.
		self.currentStaminaReplenish = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_runSpeed(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name runSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index runSpeed on a nil value");
			}
		}
		// runSpeed is an int member here, so a script writing 5.5 stores 5.
		self.runSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_runSpeedBaseAddtion(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name runSpeedBaseAddtion");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index runSpeedBaseAddtion on a nil value");
			}
		}
		// The member name runSpeedBaseAddtion is spelled as it stands, and the error strings
		// repeat that spelling.
		self.runSpeedBaseAddtion = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_runSpeedAddP(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name runSpeedAddP");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index runSpeedAddP on a nil value");
			}
		}
		// 10.99 becomes 10; a fractional input cannot be stored through this setter.
		self.runSpeedAddP = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_runSpeedAddV(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name runSpeedAddV");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index runSpeedAddV on a nil value");
			}
		}
		// Same as runSpeedAddP: the value from slot 3 is truncated toward zero before assignment.
		self.runSpeedAddV = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentRunSpeed(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentRunSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentRunSpeed on a nil value");
			}
		}
		// currentRunSpeed is written directly and is not checked against currentMaxRunSpeed here.
		self.currentRunSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentMaxRunSpeed(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentMaxRunSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentMaxRunSpeed on a nil value");
			}
		}
		// Truncation toward zero: -3.7 stores -3.
		self.currentMaxRunSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PKValue(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name PKValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index PKValue on a nil value");
			}
		}
		// PKValue follows the int path, so a script writing 1e10 falls outside the int range and
		// yields an unspecified value.
		self.PKValue = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentLifeStolen(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentLifeStolen");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentLifeStolen on a nil value");
			}
		}
		// currentLifeStolen takes the truncated number: 6.6 stores 6.
		self.currentLifeStolen = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_physicsDamage(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name physicsDamage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index physicsDamage on a nil value");
			}
		}
		// Unlike the numeric setters, slot 3 is fetched with GetNetObject asking for MagicAttrib,
		// and the result is cast and assigned as returned.
		self.physicsDamage = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 3, typeof(MagicAttrib));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_physicsMagic(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name physicsMagic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index physicsMagic on a nil value");
			}
		}
		// Same object fetch as physicsDamage, typed as MagicAttrib.
		self.physicsMagic = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 3, typeof(MagicAttrib));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_magicDamage(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name magicDamage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index magicDamage on a nil value");
			}
		}
		// A MagicAttrib is taken from slot 3 through GetNetObject rather than converted from a
		// number.
		self.magicDamage = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 3, typeof(MagicAttrib));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_magicPhysicsDamage(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name magicPhysicsDamage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index magicPhysicsDamage on a nil value");
			}
		}
		// Same MagicAttrib fetch; the cast target must stay in step with the typeof argument
		// passed to GetNetObject.
		self.magicPhysicsDamage = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 3, typeof(MagicAttrib));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ownerId(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ownerId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ownerId on a nil value");
			}
		}
		// An id above int.MaxValue, such as 2147483648, cannot be stored faithfully through this
		// cast.
		self.ownerId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isProcessAI(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isProcessAI");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isProcessAI on a nil value");
			}
		}
		// GetBoolean reads slot 3 as a bool, so this setter takes no number conversion.
		self.isProcessAI = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_totalFrame(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name totalFrame");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index totalFrame on a nil value");
			}
		}
		// The double from Lua is narrowed to float: 0.1 is stored as about 0.100000001, and
		// magnitudes beyond float range become infinity.
		self.totalFrame = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_reachFrameHitScale(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name reachFrameHitScale");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index reachFrameHitScale on a nil value");
			}
		}
		// Float narrowing keeps about seven significant digits: 1.23456789 is stored as about
		// 1.2345679.
		self.reachFrameHitScale = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_reachFrameIdleScale(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name reachFrameIdleScale");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index reachFrameIdleScale on a nil value");
			}
		}
		// Same float path as reachFrameHitScale.
		self.reachFrameIdleScale = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FrameHit(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name FrameHit");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index FrameHit on a nil value");
			}
		}
		// FrameHit is stored as float, so 30.000000001 becomes 30.
		self.FrameHit = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_syncSignal(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name syncSignal");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index syncSignal on a nil value");
			}
		}
		// syncSignal goes through the float path; small differences a script might compare on can
		// vanish after narrowing.
		self.syncSignal = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_destPosX(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name destPosX");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index destPosX on a nil value");
			}
		}
		// Coordinates narrow to float: 1000000.1 is stored as 1000000.125.
		self.destPosX = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_destPosY(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name destPosY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index destPosY on a nil value");
			}
		}
		// Same float narrowing as destPosX.
		self.destPosY = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_destFlyPosX(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name destFlyPosX");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index destFlyPosX on a nil value");
			}
		}
		// Each axis is set by its own call, so setting a fly destination takes one call for X and
		// one for Y.
		self.destFlyPosX = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_destFlyPosY(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name destFlyPosY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index destFlyPosY on a nil value");
			}
		}
		// Same float path as destFlyPosX.
		self.destFlyPosY = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_curParam(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name curParam");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index curParam on a nil value");
			}
		}
		// Slot 3 is fetched as a CMD_PARAM object through GetNetObject and assigned as returned.
		self.curParam = (CMD_PARAM)LuaScriptMgr.GetNetObject(L, 3, typeof(CMD_PARAM));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fightMode(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		Npc self = (Npc)obj;
		if (self == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fightMode");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fightMode on a nil value");
			}
		}
		// fightMode takes the truncated number: 2.8 stores 2.
		self.fightMode = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
}
