/*
 * Converts a native wide string to a managed string through Module1.ToManagedString.
 */
namespace TeamWorkCLI {
  public class CLIHelper {
    public static unsafe string wstring2RefString(NativeWString* wstr) {
      return Module1.ToManagedString(wstr);
    }
  }
}
