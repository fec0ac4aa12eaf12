// Stand-in for Odin Inspector's MinValue attribute (inspector-only, inert), written from the game's use; not the asset's code.
using System;

namespace Sirenix.OdinInspector
{
    public class MinValueAttribute : Attribute
    {
        public MinValueAttribute(double minValue)
        {
        }
    }
}
