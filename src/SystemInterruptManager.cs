/// <summary>
/// When the app resumes from a pause, it asks WWWSender whether the session is still valid. It
/// loads the login scene if the request fails or reports the session invalid.
/// </summary>
public class SystemInterruptManager : UnityEngine.MonoBehaviour
{
	private bool bPaused;

	private void OnApplicationPause( bool pauseStatus )
	{
		if( pauseStatus ) 
		{
			this.bPaused = true;
		}
		else
		{
			if( this.bPaused )
				WWWSender.Instance.isValidSession( ( code, isOk ) =>
					{
						if( code != WWWHelper.STATUS_CODE.success || 
									( !isOk ) )
							UnityEngine.SceneManagement.SceneManager.LoadScene( "login" );
					});
			this.bPaused = false;
		}
	}
}
