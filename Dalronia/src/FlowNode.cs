/*
 * Spreads an amount across a tree of Thickness nodes. Each node holds depth-tracked arcs with
 * capacities. PushFlow sends the amount along arcs on a side and its opposite, with each arc
 * absorbing what it can hold. It then adds the collected flow to the side values of the node and
 * its ancestors. Flows on those nodes are zeroed afterwards, so each push starts fresh.
 */
using System;

namespace Dalronia
{
	internal class FlowNode : Thickness
	{
		readonly FlowNode parent;

		public readonly SideSet<FlowNode.Arc> arcs;

		readonly int depth;

		public FlowNode(FlowNode parent, Side side, FlowNode first, double firstCapacity, FlowNode second, double secondCapacity)
		{
			this.parent = parent;
			// The root has depth 0, and each child has its parent's depth plus one; CompareDepth
			// relies on these values.
			depth = parent == null ? 0 : parent.depth + 1;

			arcs = new SideSet<Arc>();
			arcs.SetPair(side, new Arc(first, firstCapacity), new Arc(second, secondCapacity));
		}

		/// <summary>
		/// Adds the target's collected flow into this arc's flow, recursively. For a chain this→A→B
		/// with flows 1, 2 and 3, B returns 3, A becomes 5 and this becomes 6.
		/// </summary>
		double CollectFlow(Side side)
		{
			var o = arcs[side];
			if (o.Target != null)
			{
				o.Flow += o.Target.CollectFlow(side);
			}
			return o.Flow;
		}

		public void PushFlow(double amount, Side side)
		{
			var opposite = DockingHelper.Opposite(side);
			var forward = this;
			var backward = this;
			var running = true;
			// CompareDepth returns 1 only when forward is deeper or backward is null, so the
			// deeper cursor steps. When both have equal depth, backward steps first. The loop ends
			// when both cursors are null or the amount is used up.
			while (running && amount > 0d)
			{
				switch (CompareDepth(forward, backward))
				{
					case 0:
						running = false;
						break;
					case 1:
						forward = forward.PushFlow(ref amount, side);
						break;
					case -1:
						backward = backward.PushFlow(ref amount, opposite);
						break;
				}
			}

			CollectFlow(side);
			CollectFlow(opposite);

			// Walks up through the parents, moving each arc's flow into the matching side value
			// and zeroing it.
			for (var node = this; node != null; node = node.parent)
			{
				node[side] = node[side] + node.arcs[side].Flow;
				node[opposite] = node[opposite] + node.arcs[opposite].Flow;
				node.arcs[side].Flow = node.arcs[opposite].Flow = 0d;
			}
		}

		/// <summary>
		/// Returns 0 only when both are null. Equal depths count as -1.
		/// </summary>
		static int CompareDepth(FlowNode a, FlowNode b)
		{
			if (a == null)
			{
				if (b == null)
					return 0;

				return -1;
			}
			if (b == null)
				return 1;

			if (a.depth <= b.depth)
				return -1;
			return 1;
		}

		/// <summary>
		/// Takes as much of the given length as the arc on the given side can still hold
		/// and reduces the length by that amount.
		/// </summary>
		/// <param name="length">Length to distribute</param>
		/// <param name="side">Side of the arc to fill</param>
		/// <returns>Target node of the arc</returns>
		FlowNode PushFlow(ref double length, Side side)
		{
			var f = arcs[side];
			// Throws if no arc exists on that side.
			if (f == null)
				throw new InvalidOperationException();

			// A full arc passes the length on unchanged. Flow is overwritten, not added: length 5
			// and capacity 3 give flow 3, capacity 0 and length 2.
			if (f.Capacity > 0d)
			{
				var len = Math.Min(length, f.Capacity);
				f.Capacity -= len;
				f.Flow = len;
				length -= len;
			}
			return f.Target;
		}

		public override Thickness Clone()
		{
			// Makes a child of this node whose two arcs both target this node with zero capacity.
			// The side is Right unless this node has no Right arc, in which case it is Bottom.
			return new FlowNode(this, arcs[Side.Right] == null ? Side.Bottom : Side.Right, this, 0d, this, 0d);
		}

		/// <summary>
		/// Capacity shrinks as flow is pushed through, and Flow holds the pending amount until the
		/// owner's PushFlow zeroes it.
		/// </summary>
		public class Arc
		{
			public readonly FlowNode Target;

			public double Capacity;

			public double Flow;

			public Arc(FlowNode target, double capacity)
			{
				this.Target = target;
				this.Capacity = capacity;
			}
		}
	}
}
