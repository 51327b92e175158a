// Stand-in for the EasyBuildSystem asset's piece conditions: the custom rules a piece is placed and removed by.
using System.Collections.Generic;
using EasyBuildSystem.Scripts.Internal.Components.Condition.Custom;

namespace EasyBuildSystem.Scripts.Internal.Components.Condition
{
    [System.Serializable]
    public class EbsCondition
    {
        public List<EbsCustomConditionEnum> Conditions = new List<EbsCustomConditionEnum>();

        public bool CheckConditionType(EbsCustomConditionEnum condition)
        {
            return Conditions.Contains(condition);
        }
    }
}
