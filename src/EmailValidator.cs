using System.Net.Mail;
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
		if(!m_emailRegex.IsMatch(a_strEmail)){
			return false;
		}

		//Must also parse as a mail address, and be exactly that address (no display name)
		try{
			MailAddress l_address = new MailAddress(a_strEmail);
			return l_address.Address == a_strEmail;
		}
		catch(System.FormatException){
			return false;
		}
	}
}
