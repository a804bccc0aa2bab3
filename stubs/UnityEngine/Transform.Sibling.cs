// Stand-in for UnityEngine.Transform's sibling order: the place of a child among its parent's
// children (the order a layout lays them out in).
namespace UnityEngine
{
    public partial class Transform
    {
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(System.Math.Min(System.Math.Max(index, 0), m_Parent.m_Children.Count), this);
        }
    }
}
