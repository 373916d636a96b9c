/// <summary>
/// Converts a name to a value of enum T. It returns default(T) when Enum.Parse throws an
/// ArgumentException or when the parsed value is not declared, such as the string "99".
/// </summary>
public class EnumUtil {

    public static T Parse<T>(string value) {
        try {
            T parsed = (T)System.Enum.Parse(typeof(T), value);
            if (System.Enum.IsDefined(typeof(T), parsed))
            {
                return parsed;
            }
            else
            {
                return default(T);
            }
        }
        catch (System.ArgumentException)
        {
            return default(T);
        }
    }
}
