/*
 * A grid position with value equality on x and y, so two separate instances of the same cell act
 * as one dictionary or set key.
 */
using System;
using UnityEngine;

//This is the custom object which we want to index. 
public class Coordinate {
    public int x { get; set; }
    public int y { get; set; }

    public Coordinate(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public override bool Equals(System.Object obj) {
        if (obj == null) {
            return false;
        }
        if (obj is Coordinate) {
            Coordinate c = obj as Coordinate;
            return (this.x == c.x) && (this.y == c.y);
        } else {
            return false;
        }
    }

    /// <summary>
    /// Mixes x and then y with prime multipliers. unchecked lets the sum wrap on overflow instead
    /// of throwing, and equal coordinates always give equal hashes.
    /// </summary>
    public override int GetHashCode() {
        int hash = 6949;
        unchecked {
            hash = hash * 7907 + this.x.GetHashCode();
            hash = hash * 7907 + this.y.GetHashCode();
        }
        return hash;
    }

    public override string ToString() {
        return "C[" + this.x.ToString() + ", " + this.y.ToString() + "]";
    }
}
