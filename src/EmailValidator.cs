using System.Text.RegularExpressions;

/// <summary>
/// Checks the shape of an e-mail address before it is sent to PlayFab.
/// </summary>
public static class EmailValidator {

	//Shape check: local@domain.tld, no spaces, a dot in the domain and a top level part of 2+ letters
	private static readonly Regex m_emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[A-Za-z]{2,}$");

	/// <summary>
	/// Returns true when a_strEmail is a well-formed address. a_options is not read;
	/// callers pass null.
	/// </summary>
	/// <param name="a_strEmail">Address typed by the player</param>
	/// <param name="a_options">Unused</param>
	public static bool IsValid(string a_strEmail, object a_options){
		if(string.IsNullOrEmpty(a_strEmail)){
			return false;
		}

		//Must match the local@domain.tld shape
		return m_emailRegex.IsMatch(a_strEmail);
	}
}
