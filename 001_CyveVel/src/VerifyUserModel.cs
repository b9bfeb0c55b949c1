namespace CyveVel
{
	/// <summary>
	/// The verified user's login response, as kept in Settings.UserResponse.
	/// </summary>
	public class VerifyUserModel : LoginEntity
	{
	}
}
