/// <summary>
/// A string given either as a constant or through a shared StringVariable.
/// </summary>
[System.Serializable]
public class StringReference
{
    public bool UseConstant = true;
    public string ConstantValue;
    public StringVariable Variable;

    public string Value
    {
        get { return UseConstant ? ConstantValue : Variable.Value; }
    }
}
