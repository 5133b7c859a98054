using SelbeRio.Common;
using SelbeRio.Interface.CapitolInterface;
using UnityEngine.SceneManagement;

namespace SelbeRio.Interface.InterfacePlayList
{
    /// <summary>
    /// Maps an action to a VirtualElement keyed by element type and the number at the end of its
    /// target.
    /// </summary>
    public class InterfaceActionNameParser : IInterfaceActionNameParser
    {
        public InterfaceActionNameParser()
        {
        }

        //parses an interface action and gets the UI element implied by it
        public IElement parse(InterfaceAction action)
        {
            int end = -1;

            if (action.type == ActionType.NONE || action.subType == ActionSubType.NON_VISUAL)
            {
                return null;
            }

            //find a number at the end of the string, we simply loop until we fail on trying to parse part of of the end of the string
            bool found = true;
            // The suffix grows one character at a time. For "cap1game12", "2" gives 2, "12" gives
            // 12 and "e12" fails, so end is 12. A target with no trailing digit leaves end at -1.
            int index = 1;
            while (found)
            {
                int x;
                found= int.TryParse(action.target.Substring(action.target.Length - index), out x);
                index++;
                if (found)
                {
                    end=x;
                }
            }

            CapElementType type;

            // Only a MOVIE with subtype PART is a LESSON. Every other movie, game and jumper
            // action counts as a GAME.
            if(action.type==ActionType.MOVIE)
            {
                if(action.subType==ActionSubType.PART)
                {
                    type = CapElementType.LESSON;
                }else
                {
                    type = CapElementType.GAME;
                }
            }else
            {
                type = CapElementType.GAME;
            }

            return new VirtualElement(type,end);
        }
    }
}
