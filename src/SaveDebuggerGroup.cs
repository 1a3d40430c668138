using System.Reflection;

/// <summary>
/// One row of the save debugger: the SaveData field, its type name and the row that edits it.
/// </summary>
[System.Serializable]
public class SaveDebuggerGroup
{
    public string variableType;
    public SaveDebuggerVariable variableInput;
    public FieldInfo field;
}
