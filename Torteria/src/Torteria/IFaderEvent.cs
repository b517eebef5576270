/*
 * Callback target of Fader: OnFadeIn or OnFadeOut is called with the parameter given when the fade
 * started, once that fade has finished.
 */
namespace Torteria
{
	public interface IFaderEvent
	{
		void OnFadeIn(object param);
		void OnFadeOut(object param);
	}
}
