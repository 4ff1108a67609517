/*
 * Combines visibility operands, which are groups or nested expressions, under one operator and
 * evaluates by counting the visible operands. Normalize rewrites the On/Off operators into All,
 * Any and Negated, wrapping the operands in a new inner expression when a negation is needed.
 */
using System;
using Dalronia.Collections;

namespace Dalronia.Drawing.OptionalContent
{
	class VisibilityExpression : IContentVisibility, IEquatable<VisibilityExpression>
	{
		private Set<IContentVisibility> m_Operands;
		private VisibilityOperator m_Operation;

		/// <summary>
		/// Null operands are dropped, so the counts in IsVisible cover real operands only.
		/// </summary>
		internal VisibilityExpression(VisibilityOperator operation, params IContentVisibility[] operands)
		{
			m_Operation = operation;
			m_Operands = new Set<IContentVisibility>();
			foreach (var operand in operands)
			{
				if (operand!=null)
				{
					m_Operands.Add(operand);
				}
			}
		}

		public VisibilityOperator Operation
		{
			get { return m_Operation; }
		}

		public Set<IContentVisibility> Operands
		{
			get { return m_Operands; }
		}

		public void Normalize()
		{
			switch (m_Operation)
			{
				case VisibilityOperator.AnyOn:
					m_Operation = VisibilityOperator.Any;
					break;
				case VisibilityOperator.AnyOff:
					// Some off means not all on: AnyOff(a, b) becomes Negated(All(a, b)), and
					// AllOff becomes Negated(Any(...)) the same way.
					Negate(VisibilityOperator.All);
					break;
				case VisibilityOperator.AllOn:
					m_Operation = VisibilityOperator.All;
					break;
				case VisibilityOperator.AllOff:
					Negate(VisibilityOperator.Any);
					break;
				case VisibilityOperator.All:
				case VisibilityOperator.Any:
				case VisibilityOperator.Negated:
					break;
				default:
					throw new InvalidOperationException("Unknown expression operation");
			}
		}

		private void Negate(VisibilityOperator innerOperation)
		{
			VisibilityExpression inner = new VisibilityExpression(innerOperation);
			foreach (var operand in m_Operands)
			{
				inner.m_Operands.Add(operand);
			}
			m_Operation = VisibilityOperator.Negated;
			m_Operands = new Set<IContentVisibility>();
			m_Operands.Add(inner);
		}

		public bool IsVisible(ViewContext context)
		{
			int visible = 0;
			foreach (var i in m_Operands)
			{
				if (i.IsVisible(context))
				{
					visible++;
				}
			}
			switch (m_Operation)
			{
				case VisibilityOperator.All:
				case VisibilityOperator.AllOn:
				// An empty operand set counts as visible under All and default, and as hidden
				// under Any.
				default:
					return visible == m_Operands.Count;
				case VisibilityOperator.Any:
				case VisibilityOperator.AnyOn:
					return visible > 0;
				case VisibilityOperator.AllOff:
					return visible == 0;
				case VisibilityOperator.AnyOff:
				// With one operand, as after Normalize, Negated is true exactly when that operand
				// is hidden; with several operands it means not all are visible.
				case VisibilityOperator.Negated:
					return visible < m_Operands.Count;
			}
		}
		public bool Equals(VisibilityExpression other)
		{
			if (other==null)
				return false;
			return m_Operation == other.m_Operation && m_Operands.Equals(other.m_Operands);
		}

		public enum VisibilityOperator
		{
			AnyOn = 0,
			AnyOff = 1,
			AllOn = 2,
			AllOff = 3,
			All = 4,
			Any = 5,
			Negated = 6
		}
	}
}
