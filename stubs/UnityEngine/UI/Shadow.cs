// Stand-in for UnityEngine.UI's Shadow mesh effect (no Unity here): its colour kept, nothing drawn (CircleOutline derives from it).
namespace UnityEngine.UI
{
    public class Shadow : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }
}
