/// <summary>
/// Callback signatures for save data, game events, listeners, purchases, taps and boolean values.
/// </summary>
public delegate SaveData FunctionSaveData();

public delegate void GameEventCallback();

public delegate void ListenerFunction();

public delegate void OnPurchase();

public delegate void SaveLoadListener();

public delegate void TapFunction();

public delegate void boolFunction(bool value);
