// what a touch or click on an object tells the object
public class PositionAndNameEventArgs : System.EventArgs {
	public string Name;
	public bool RightClick;
	public bool ButtonPressed;
	public bool ContinuousCoordinates;
}
