/*
 * Runs a shake-then-fall sequence for a field cell and leaves the visuals and the outcome to
 * subclasses through createFirst, createShaking, createFalling and finishAction. onCheckActions
 * looks at the cells below. If two cells below are empty, the cell falls at once on a short timer.
 * If only one is empty, it shakes, waits a random delay, shows the fall and then calls
 * finishAction after a second timer. isActivated, isFalling and the two timer handles carry the
 * state between checks and callbacks. Each handle is destroyed before it is replaced, on reset and
 * on death, so only one pending callback of each kind exists.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseTimerComponent : BaseFieldComponent {

	/// <summary>
	/// Both flags are read and written inside the delegates passed to TORVOROSyncThread.onPostStart
	/// as well as in onCheckActions.
	/// </summary>
	public volatile bool isActivated = false;
	public volatile bool isFalling = false;

	protected TORVOROSyncThread fallingThread;
	protected TORVOROSyncThread shakeThread;
	protected bool wasFinished = false;

	/// <summary>
	/// Besides restoring the first look, this cancels any pending shake or fall callback, so a
	/// reset cell cannot still reach finishAction from an earlier sequence.
	/// </summary>
	protected override void onCreateAs(MineralType minType, System.Collections.ArrayList prevData) {
		this.resetAnimator();
		this.activeMinType = minType;
		this.createFirst();
		this.isActivated = false;
		this.isFalling = false;

		if(this.shakeThread != null) {
			this.shakeThread.destroy();
			this.shakeThread = null;
		}

		if(this.fallingThread != null) {
			this.fallingThread.destroy();
			this.fallingThread = null;
		}
	}

	protected override void onCheckActions (MineralType minType, int fieldX, int fieldY) {
		// While a fall is pending, checks are ignored until the timer's finishAction runs.
		if(this.isFalling) {
			return;
		}

		bool isEmpty = GameWorldHelper.isEmptyForStones(fieldX, fieldY - 1);
		// Something is supporting the cell: a sequence already in progress is cancelled and the
		// cell returns to its resting state.
		if(!isEmpty) {
			if(this.isActivated || this.isFalling) {
				onCreateAs(this.activeMinType, null);
			}
			return;
		}

		// Already shaking: the pending shake timer decides what happens next.
		if(this.isActivated) {
			return;
		}

		bool doubleStones = GameWorldHelper.isEmptyForStones(fieldX, fieldY - 2);
		// Two empty cells below skip the shake, and finishAction receives the fixed value 100
		// instead of createFalling's result.
		if(doubleStones) {
			this.isActivated = true;
			this.isFalling = true;
			startFastFallTimer();
		} else {
			// The world is read only when the type is still unknown, so the fall can later write
			// that type into the cell below.
			if(this.activeMinType == MineralType.MineralUnknown) {
				this.activeMinType = GameWorldHelper.getWorld(fieldX, fieldY);
			}
			startShakingStone();
		}
	}

	protected abstract void createFirst ();
	protected abstract void createShaking();
	protected abstract int createFalling();
	protected abstract void finishAction(int value);

	protected void startShakingStone() {
		if(shakeThread != null) {
			shakeThread.destroy();
			shakeThread = null;
		}
		if(fallingThread != null) {
			fallingThread.destroy();
			fallingThread = null;
		}

		isActivated = true;
		isFalling = false;

		createShaking();
		// createShaking runs first so the shake animation plays during the random wait.
		startFallingPost();
	}

	protected void startFallingPost ()
	{
		int min = 1000;
		int max = 3000;

		// Random.Range with ints excludes the upper bound, so the delay is between 1000 and 2999.
		shakeThread = TORVOROSyncThread.onPostStart (Random.Range (min, max), delegate {
			if (this == null) {
				TORVOROBaseAbstract.e ("startFallingPost - obj is null - destroy?");
				return;
			}

			// isActivated can be cleared by onCreateAs if the cell below filled up during the
			// wait; the cell is then restored instead of falling.
			if (!this.isActivated) {
				this.onCreateAs (activeMinType, null);
				return;
			}

			isFalling = true;
			isActivated = true;

			// createFalling both switches the visuals to the falling stage and supplies the value
			// that finishAction later receives.
			startFallTimer (createFalling ());
		});
	}

	protected void startFallTimer(int value) {
		if(this.fallingThread != null) {
			this.fallingThread.destroy();
			this.fallingThread = null;
		}

		this.fallingThread = TORVOROSyncThread.onPostStart (250, delegate {

			if(this == null) {
				return;
			}

			// wasFinished is set before finishAction, which may itself call onCreateAs and start a
			// new state.
			this.wasFinished = true;
			finishAction(value);
		});
	}

	private void startFastFallTimer() {
		if(this.fallingThread != null) {
			this.fallingThread.destroy();
			this.fallingThread = null;
		}

		FactorySound.factory().playStoneFalling();
		this.fallingThread = TORVOROSyncThread.onPostStart (50, delegate {
			if(this == null) {
				return;
			}
			
			this.wasFinished = true;
			// The fast path always passes 100, whatever createFalling would have returned.
			finishAction(100);
		});
	}

	protected override void onDie() {
		// Pending timers are destroyed too, so no callback runs finishAction for a cell that has
		// died.
		this.StopAllCoroutines();
		if(this.shakeThread != null) {
			this.shakeThread.destroy();
			this.shakeThread = null;
		}

		if(this.fallingThread != null) {
			this.fallingThread.destroy();
			this.fallingThread = null;
		}
	}
}
