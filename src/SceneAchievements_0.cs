/*
 * Declares enums for six notification anchors and two notification types, plus a four-field
 * unsigned struct.
 */
using System;

public enum GJHNotificationAnchor
{
    TopLeft,
    TopCenter,
    TopRight,
    BottomLeft,
    BottomCenter,
    BottomRight
}
public enum GJHNotificationType
{
    Simple,
    WithIcon
}
struct ABCDStruct
{
    public UInt32 A;
    public UInt32 B;
    public UInt32 C;
    public UInt32 D;
}
