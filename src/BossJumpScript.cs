/*
 * Refresh script whose customUpdate does nothing.
 */
using UnityEngine;

public class BossJumpScript : TORVOROCustomRealTimeRefreshScript
{
	private BossController mBossCtrl;
	public BossJumpScript(){}

	public override void customUpdate ()
	{
		
	}

}
