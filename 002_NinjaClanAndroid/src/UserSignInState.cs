namespace SyteVik
{
	public enum UserSignInState
	{
		SignedOut,
		SigningIn,
		SignedIn
	}
}
