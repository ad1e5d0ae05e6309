/// <summary>
/// A URModel that adds no members and has an empty constructor.
/// </summary>
public class NormalInfoLog : URModel {

    public NormalInfoLog() {
    }
}
