using UnityEngine;

public class GeneralInventoryScript : ObjectInteractive {


	public Texture2D TheCursorTexture;
	public Texture2D TheGlowTexture;

	public Texture2D GetCursor() {
		return TheCursorTexture;
	}
	public Texture2D GetGlow() {
		return TheGlowTexture;
	}

	public Sprite GetTexture() {
		SpriteRenderer theTexture = gameObject.GetComponent<SpriteRenderer> ();
		if (theTexture) {
			return theTexture.sprite;
		}
		return null;
	}

	public virtual void Examine()
	{
		// this is the default, let each object override if they want
		int currentQuip = Random.Range(1, 6);		// randomize 5 quips
		
		if (currentQuip == 1) {
			QDisplayString (4635);
		} else if (currentQuip == 2) {
			QDisplayString (4636);
		} else if (currentQuip == 3) {
			QDisplayString (2498);
		} else if (currentQuip == 4) {
			QDisplayString (4637);
		} else {
			QDisplayString (4638);
		}
	}
	
	public virtual void Interact()
	{
	}
	
	public virtual void InteractInventory(string activeInventory)
	{
		// this is the default, let each object override if they want
		int currentQuip = Random.Range(1, 6);		// randomize 5 quips
		
		if (currentQuip == 1) {
			QDisplayString (4635);
		} else if (currentQuip == 2) {
			QDisplayString (4636);
		} else if (currentQuip == 3) {
			QDisplayString (2498);
		} else if (currentQuip == 4) {
			QDisplayString (4637);
		} else {
			QDisplayString (4638);
		}
	}

}
