-- The server's script call (s2c_scriptcall 211): the tag-length-value packing that
-- Networking.RemoteProcedureCall writes (TLV_Types: RPC_CALL_CMD, FUNCTION_NAME, a 2-byte length and
-- the name, the values, RPC_CMD_END), values little-endian. A table (tag 15, the client's and the
-- server stand-in's own agreement) is its key and value pairs, each a tagged value, up to RPC_CMD_END.
local NIL, TRUE, FALSE, STRING, END, TABLE = 3, 4, 5, 13, 14, 15
local formats = { [6] = "<B", [7] = "<i2", [8] = "<I2", [9] = "<i4", [10] = "<I4", [11] = "<f", [12] = "<d" }

-- The value at position i of the call, and the position after it.
local function value(s, i)
	local tag = s:byte(i)
	i = i + 1
	if tag == NIL then return nil, i end
	if tag == TRUE then return true, i end
	if tag == FALSE then return false, i end
	if tag == STRING then
		local n = string.unpack("<I2", s, i)
		return s:sub(i + 2, i + 1 + n), i + 2 + n
	end
	if tag == TABLE then
		local t, k, v = {}
		while s:byte(i) ~= END do
			k, i = value(s, i)
			v, i = value(s, i)
			t[k] = v
		end
		return t, i + 1
	end
	if not formats[tag] then error("script call: unknown tag " .. tostring(tag)) end
	return string.unpack(formats[tag], s, i)
end

-- Calls the function the server names with the values: a dotted path of globals, such as a C#
-- receiver "ClientProxy.UpdateABTitle", a script table's function, or the method of a C# object
-- ("XuanWuTaiMgr.Instance.S2CStart", called on that object). An unknown name is logged and the
-- call dropped.
function OnServerCall(buffer)
	local n = string.unpack("<I2", buffer, 3)
	local name = buffer:sub(5, 4 + n)
	local args, count, i = {}, 0, 5 + n
	while buffer:byte(i) ~= END do
		count = count + 1
		args[count], i = value(buffer, i)
	end
	local owner, f = nil, _G
	for key in name:gmatch("[^.]+") do
		owner, f = f, (type(f) == "table" or type(f) == "userdata") and f[key] or nil
	end
	if type(f) ~= "function" then
		Debug.LogWarning("OnServerCall: no function " .. name)
	elseif type(owner) == "userdata" then
		f(owner, table.unpack(args, 1, count))
	else
		f(table.unpack(args, 1, count))
	end
end
