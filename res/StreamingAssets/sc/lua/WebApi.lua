-- The game's web side (the recharge products and orders that IAPManager fetches) is on the host of
-- the server list.
Global.WebApiUrl = ServerLstMgr.Instance.mServerLstHost
