-- The map: each map scene that ends loading starts a new world for the player (LevelManager.playerNewWorld),
-- whose first sync there places the player and its camera (PlayerProtocol) and lets the loading screen close.
Map = {}

function Map.OnSceneLoaded()
	LevelManager.playerNewWorld = true
end

Messenger.AddListener("Key_OnSceneLoaded", "Map", Map.OnSceneLoaded)
