// Stand-in for the CircleOutline UI effect (global namespace; an outline drawn as a ring of shadows around a Text or Image): no drawing here, it keeps its effect colour and enabled flag through the Shadow stand-in it derives from.
using UnityEngine.UI;

public class CircleOutline : Shadow
{
}
