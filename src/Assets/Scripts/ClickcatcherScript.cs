/*
 * Routes clicks on a catch-all collider to behaviour that depends on the loaded scene and on story
 * flags. Examining forwards the click to the background object. In scene 16, interacting walks the
 * protagonist to a fixed spot. In scene 32 it either defers to the village script, queues a
 * step-back and a message while the snowbird is attacked but not healed, or falls back to the
 * background. Using an inventory item here only cancels the selection.
 */
using UnityEngine;

public class ClickcatcherScript : ObjectInteractive
{
	public override void Examine(RaycastHit hit, PositionAndNameEventArgs posAName)
	{
		BackgroundClassInteractive theBackGround = theCalls.FindBackgroundObject().GetComponent<BackgroundClassInteractive>();
		if (theBackGround)
		{
			// The shared event args are relabelled so the background receives its own name rather
			// than this object's.
			posAName.Name = "Background";
			theBackGround.Touched(hit, posAName);
		}
	}

    public override void Interact(RaycastHit hit, PositionAndNameEventArgs posAName)
    {
		int currentlyLoadedScene = PersistentScript.GetLoadedLevel();
		if (currentlyLoadedScene == 16)
		{
			MoveNellyToPosition(new Vector3(7.201129f,-4.547727f,21.80000f), true);
			QueueAnimationForProtagonist("RightUpward");
		}
		else if (currentlyLoadedScene == 32)
		{
			// Input is blocked before choosing a branch, and only the attacked-but-unhealed branch
			// queues an unblock itself.
			theCalls.BlockTouchEvents();
			if (!GetFlag("snowbirdAttacked"))
			{
				GameObject villageClick = theCalls.GameObjectFind("Village");
		        if (villageClick)
				{
					ClearingVillageScript clearScript = villageClick.GetComponent<ClearingVillageScript>();
					if (clearScript)
					{
						clearScript.Interact(hit, posAName);
					}
				}
			}
			else if (GetFlag("snowbirdAttacked") && !GetFlag("snowbirdHealed"))
			{
				GameObject theProtagonist = theCalls.FindProtagonist();
				if (theProtagonist)
				{
					// Only a protagonist right of x 1.86 is moved. At x 3.0, for example, it steps
					// back to (1.86, -4.96) and then turns right.
					if (theProtagonist.transform.position.x>1.86f)
					{
		                theCalls.BlockTouchEvents();
						theCalls.ClearPathAndAnimations();
						QueueDoStepBackwardsToPositionWithSize(new Vector3(1.86f,-4.96f,21.99f), 0.75f, 0.5f);
						QueueWait(0.5f);
						QueueAnimationForProtagonist("Right");
						QueueWait(0.5f);
					}
				}
				// This runs whether or not the step-back was queued, so the message follows any
				// queued movement.
				QueueDisplayStringWithNumber(4312);
				QueueUnblockTouchEvent();
			}
			else
			{
				BackgroundClassInteractive theBackGround = theCalls.FindBackgroundObject().GetComponent<BackgroundClassInteractive>();
				if (theBackGround)
				{
					posAName.Name = "Background";
					theBackGround.Interact(hit, posAName);
				}
			}
		}
    }
	
    public override void InteractInventory( RaycastHit hit, PositionAndNameEventArgs posAName, string activeInventory)
    {		
		bool isTouch = PersistentScript.TouchPlatform;
		// On touch the item is always dropped. Elsewhere only a right-click drops it, and a
		// left-click does nothing.
		if (isTouch)
		{
            if (theAppInfos != null)
			{
	            theAppInfos.SetActiveInventory(string.Empty);
			}
            if (theGui != null)
			{
				theGui.ChangeToRegularCursor(false);
			}
		}
		else if (posAName.RightClick)
		{
            if (theAppInfos != null)
			{
	            theAppInfos.SetActiveInventory(string.Empty);
			}
            if (theGui != null)
			{
				theGui.ChangeToRegularCursor(false);
			}
		}
    }
}
