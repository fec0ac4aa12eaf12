/*
 * Two puppet kinds: ZDS is 0 and Puppet is 1.
 */
namespace GhostHitWall
{
	public enum PuppetType
	{
		ZDS,
		Puppet
	}
}
