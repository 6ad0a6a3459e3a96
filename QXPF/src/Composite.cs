using System.Collections.Generic;
using System.Drawing;

namespace QXPF
{
    //CLASS: Composite
    //Models a group of [vi]sual elements as a [co]mposite
    public class Composite : Visual
    {
        //PROPERTY:Children - sub array of visual elements
        public List<Visual> Children { get; set; }

        //CONSTRUCTOR: Composite
        //Initializes list
        public Composite()
        {
            // Starts empty rather than null, so Draw, Layout and HitTest work with no children.
            Children = new List<Visual>();
        }
        //METHOD: Draw(Graphics)
        //Draws each child
        public override void Draw(Graphics gp)
        {
            // Children draw in list order, so later children paint over earlier ones.
            foreach (Visual child in Children)
                child.Draw(gp);
        }
        //METHOD: Layout(Graphics, Rectangle)
        //Layout each child based on parent
        public override void Layout(Graphics gp, Rectangle bounds)
        {
            // Every child gets the same parent bounds; subclasses replace this to arrange
            // children.
            foreach (Visual child in Children)
                child.Layout(gp, bounds);
        }
        //METHOD: AddChild(Visual)
        //Adds child element to children array
        public void AddChild(Visual child)
        {
            Children.Add(child);
        }
        //METHOD:HitTest(Point, List<Visual>)
        //Appends elements that are at specified point and calls hit test of children
        public override void HitTest(Point pt, List<Visual> result)
        {
            // The parent is added before its children, so the result lists every element under the
            // point, outermost first, not just the topmost.
            base.HitTest(pt, result);
            foreach (Visual child in Children)
                child.HitTest(pt, result);
        }
    }
}
