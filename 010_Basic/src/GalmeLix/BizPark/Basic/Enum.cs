using System;

namespace GalmeLix.BizPark.Basic
{
    public enum DBType
    {
        Int,
        Double,
        String,
        Text,
        Datetime
    }
    public enum ExpressionType
    {
        Eq,Lt,Gt,Uneq
    }
}
