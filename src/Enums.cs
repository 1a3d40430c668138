/// <summary>
/// Enumerations shared across the game for scenes, orientation, game states, color variants,
/// optimization, prefab kinds, grid alignment, tutorial steps and in-app products.
/// </summary>
public enum SceneType
{
	LoadingScreen,
	MainMenu,
	Tutorial,
	WorldSelector,
	World1,
	World2,
	World3,
	Level
}

public enum Orientation
{
	Portrait,
	Landscape
}
/// <summary>
/// Comparison operator: less than, equal or greater than.
/// </summary>
public enum Operation
{
	LessThan,
	Equal,
	GreaterThan
}

public enum State
{
	None,
	MainMenu,
	LevelSelector,
	Tutorial,
	Game,
	EndGame,
	Shop,
	WorldSelector,
	OnStartSplash
}

public enum ColorType
{
	A,
	B,
	C
}

public enum OptimizationType
{
	Sprite,
	SpriteAndCollider
}
	
public enum PrefabType
{
	None,
	Player,
	DynamicEnemy,
	StaticEnemy,
	Gems,
	Checkpoint,
    Spike
}

public enum OptimizedEntity
{
	None,
	Complete,
	Horizontal
}

public enum GridAlign
{
	Left,
	Center,
	Right
}

public enum StepTutorial
{
	None,
	Jump,
	HoldJump,
	ChangeColor,
	Collision,
	End
}

public enum InAppProduct
{
	NoAds,
	ExplorerPackage,
	CollectorPackage
}
