/*
 * Orders wrapped ints by value; comparing with a non-IntWrapper throws InvalidCastException.
 */
using System;

class IntWrapper : IComparable {
    private int val;
    public IntWrapper(int val) {
        this.val = val;
    }
    public int CompareTo(object obj) {
        IntWrapper other = (IntWrapper)obj;
        return val.CompareTo(other.val);
    }
}
