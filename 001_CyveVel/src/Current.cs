namespace CyveVel
{
	/// <summary>
	/// Details of the session now running, held by App.CurrentDetail.
	/// </summary>
	public class Current
	{
	}
}
