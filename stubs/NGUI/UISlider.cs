// NGUI stand-in: UISlider, a progress bar the player may drag; no input reaches it.
public class UISlider : UIProgressBar
{
}
