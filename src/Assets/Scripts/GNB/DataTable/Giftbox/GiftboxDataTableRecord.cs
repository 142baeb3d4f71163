/*
 * Holds one read-only gift box table row, built by the constructor from raw table numbers into
 * enum kinds, a probability and a value.
 */
using System;

public class GiftboxDataTableRecord
{
    public enum SourceType
    {
        FriendGift = 0
    }

    public enum GiftType
    {
        Enzyme = 0,
        Gold,
        Crystal
    }

    // int sourceType, int giftType, float probability, int value
    public GiftboxDataTableRecord (int _sourceType, int _giftType, float _probability, int _value)
    {
        // An int outside the enum's members is cast without any check and kept as is.
        sourceType = (SourceType)_sourceType;
        giftType = (GiftType)_giftType;
        probability = _probability;
        value = _value;
    }

    public SourceType sourceType { get; private set; }
    public GiftType giftType { get; private set; }
    public float probability { get; private set; }
    public int value { get; private set; }
}
