using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class WithholdingTaxTarSTGoDto : IMessage<WithholdingTaxTarSTGoDto>, IMessage, IEquatable<WithholdingTaxTarSTGoDto>, IDeepCloneable<WithholdingTaxTarSTGoDto>, IBufferMessage
{
	private UnknownFieldSet _unknownFields;

	public const int TaxableAmountFromFieldNumber = 1;

	private double taxableAmountFrom_;

	public const int TariffStepFieldNumber = 2;

	private double tariffStep_;

	public const int MinimalTaxAmountFieldNumber = 3;

	private double minimalTaxAmount_;

	public const int TaxRateFieldNumber = 4;

	private double taxRate_;

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public static MessageParser<WithholdingTaxTarSTGoDto> Parser
	{
		get
		{
			return _parser;
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public static MessageDescriptor Descriptor
	{
		get
		{
			return WithholdingTaxKantonGoDtoReflection.Descriptor.MessageTypes[3];
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	MessageDescriptor IMessage.Descriptor
	{
		get
		{
			return WithholdingTaxTarSTGoDto.Descriptor;
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public WithholdingTaxTarSTGoDto()
	{
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public WithholdingTaxTarSTGoDto(WithholdingTaxTarSTGoDto other):this()
	{
		taxableAmountFrom_ = other.taxableAmountFrom_;
		tariffStep_ = other.tariffStep_;
		minimalTaxAmount_ = other.minimalTaxAmount_;
		taxRate_ = other.taxRate_;
		_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public WithholdingTaxTarSTGoDto Clone()
	{
		return new WithholdingTaxTarSTGoDto(this);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public double TaxableAmountFrom
	{
		get
		{
			return taxableAmountFrom_;
		}
		set
		{
			taxableAmountFrom_ = value;
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public double TariffStep
	{
		get
		{
			return tariffStep_;
		}
		set
		{
			tariffStep_ = value;
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public double MinimalTaxAmount
	{
		get
		{
			return minimalTaxAmount_;
		}
		set
		{
			minimalTaxAmount_ = value;
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public double TaxRate
	{
		get
		{
			return taxRate_;
		}
		set
		{
			taxRate_ = value;
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public override bool Equals(object other)
	{
		return Equals(other as WithholdingTaxTarSTGoDto);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public bool Equals(WithholdingTaxTarSTGoDto other)
	{
		if (other == null)
		{
			return false;
		}
		if (other == this)
		{
			return true;
		}
		if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(TaxableAmountFrom, other.TaxableAmountFrom))
		{
			return false;
		}
		if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(TariffStep, other.TariffStep))
		{
			return false;
		}
		if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MinimalTaxAmount, other.MinimalTaxAmount))
		{
			return false;
		}
		if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(TaxRate, other.TaxRate))
		{
			return false;
		}
		return Equals(_unknownFields, other._unknownFields);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public override int GetHashCode()
	{
		int hash = 1;
		if (TaxableAmountFrom != 0.0)
		{
			hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(TaxableAmountFrom);
		}
		if (TariffStep != 0.0)
		{
			hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(TariffStep);
		}
		if (MinimalTaxAmount != 0.0)
		{
			hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MinimalTaxAmount);
		}
		if (TaxRate != 0.0)
		{
			hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(TaxRate);
		}
		if (_unknownFields != null)
		{
			hash ^= _unknownFields.GetHashCode();
		}
		return hash;
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public override string ToString()
	{
		return JsonFormatter.ToDiagnosticString(this);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public void WriteTo(CodedOutputStream output)
	{
		output.WriteRawMessage(this);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	void IBufferMessage.InternalWriteTo(ref WriteContext output)
	{
		if (TaxableAmountFrom != 0.0)
		{
			output.WriteRawTag(9);
			output.WriteDouble(TaxableAmountFrom);
		}
		if (TariffStep != 0.0)
		{
			output.WriteRawTag(17);
			output.WriteDouble(TariffStep);
		}
		if (MinimalTaxAmount != 0.0)
		{
			output.WriteRawTag(25);
			output.WriteDouble(MinimalTaxAmount);
		}
		if (TaxRate != 0.0)
		{
			output.WriteRawTag(33);
			output.WriteDouble(TaxRate);
		}
		if (_unknownFields != null)
		{
			_unknownFields.WriteTo(ref output);
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public int CalculateSize()
	{
		int size = 0;
		if (TaxableAmountFrom != 0.0)
		{
			size += 9;
		}
		if (TariffStep != 0.0)
		{
			size += 9;
		}
		if (MinimalTaxAmount != 0.0)
		{
			size += 9;
		}
		if (TaxRate != 0.0)
		{
			size += 9;
		}
		if (_unknownFields != null)
		{
			size += _unknownFields.CalculateSize();
		}
		return size;
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public void MergeFrom(WithholdingTaxTarSTGoDto other)
	{
		if (other == null)
		{
			return;
		}
		if (other.TaxableAmountFrom != 0.0)
		{
			TaxableAmountFrom = other.TaxableAmountFrom;
		}
		if (other.TariffStep != 0.0)
		{
			TariffStep = other.TariffStep;
		}
		if (other.MinimalTaxAmount != 0.0)
		{
			MinimalTaxAmount = other.MinimalTaxAmount;
		}
		if (other.TaxRate != 0.0)
		{
			TaxRate = other.TaxRate;
		}
		_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	public void MergeFrom(CodedInputStream input)
	{
		input.ReadRawMessage(this);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("protoc", null)]
	void IBufferMessage.InternalMergeFrom(ref ParseContext input)
	{
		uint tag;
		while ((tag = input.ReadTag()) != 0)
		{
			if ((tag & 7u) == 4)
			{
				break;
			}
			switch (tag)
			{
			default:
				_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
				break;
			case 9u:
				TaxableAmountFrom = input.ReadDouble();
				break;
			case 17u:
				TariffStep = input.ReadDouble();
				break;
			case 25u:
				MinimalTaxAmount = input.ReadDouble();
				break;
			case 33u:
				TaxRate = input.ReadDouble();
				break;
			}
		}
	}

	private static readonly MessageParser<WithholdingTaxTarSTGoDto> _parser = new MessageParser<WithholdingTaxTarSTGoDto>(ParserFactory.Instance.Create);

	[Serializable]
	private sealed class ParserFactory
	{
		public static readonly ParserFactory Instance = new ParserFactory();

		internal WithholdingTaxTarSTGoDto Create()
		{
			return new WithholdingTaxTarSTGoDto();
		}
	}
}
