/*
 * An IElement built from an action's parsed name that carries only a type and a numeric ID.
 * ActionList uses it to match actions against real elements by those two values alone.
 */
using SelbeRio.Interface.CapitolInterface;

namespace SelbeRio.Interface.InterfacePlayList
{
    public class VirtualElement : IElement
    {
        CapElementType type;
        int ID;
        public VirtualElement(CapElementType type, int ID)
        {
            this.type = type;
            this.ID = ID;
        }

        public CapElementType getElementType()
        {
            return type;
        }

        public int getElementID()
        {
            return ID;
        }

        public bool isSameElementMetadata(IElement b)
        {
            return (b.getElementID() == ID && b.getElementType() == type);
        }
    }
}
