-- Red packets: UIRedPacketEffect hands here the error code of the server's answer to opening a packet
-- (RedPacketMgr.Instance.S2CRedPacketGot; codes of the client's and the server stand-in's agreement:
-- 1 already opened by this role, 2 every share taken, 3 no such packet), and the player is told why.
RedPacket = {}

local notices = { "你已經領過這個紅包了", "紅包已被領光了", "紅包不存在" }

function RedPacket.ErrorCodeNotice(code)
	UIManager.Instance:PushScreenTip(notices[code] or "領取紅包失敗")
end
