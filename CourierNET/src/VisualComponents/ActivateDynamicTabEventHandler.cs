/*
 * Event signature passing the sender and an integer tab index.
 */
using System;

namespace Courier.NET.VisualComponents
{
    public delegate void ActivateDynamicTabEventHandler(Object sender, Int32 TabIndex);
}
