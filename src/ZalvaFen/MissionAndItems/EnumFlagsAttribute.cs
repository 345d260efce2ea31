/*
 * Empty PropertyAttribute subclass; it carries no data and only marks the fields it is placed on.
 */
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
