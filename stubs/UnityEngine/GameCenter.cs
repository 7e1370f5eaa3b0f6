// Stands in for UnityEngine.SocialPlatforms.GameCenter (imported by the scripts; Apple's Game Center is absent here).
namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
	}
}
