/*
 * Lists column kinds and comparison operators; Bool equals Int, ByteArray equals Text, and every
 * Eq alias equals Eq.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    public enum DBType
    {
        Int,
        Double,
        String,
        Text,
        Datetime,
        Bool = Int,
        ByteArray = Text
    }
    public enum ExpressionType
    {
        Eq,Lt,Gt,Uneq,
        EQUAL = Eq, Equal = Eq, EQ = Eq, Equals = Eq, LESS_THAN = Lt
    }
}
