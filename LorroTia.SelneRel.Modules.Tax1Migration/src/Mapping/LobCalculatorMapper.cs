/*
 * Converts LoB calculator data between the SelneRelData BVG calculator blocks and the
 * LobCalculator business object, in both directions. The forward Map uses the isLight flag to pick
 * the light or pro block. It then builds each person's data together with a plan definition,
 * parsing the block's string fields through MappingHelper and the risk-base and salary-definition
 * type mappers. The reverse Map writes the leading person's plan definition and both persons into
 * a single calculator block. Persons are matched by the fixed ids "1" and "2" in both directions,
 * so each direction treats the same person as leading.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping
{
	/// <summary>
	/// Mapper of <see cref="LobCalculator"/> to SelneRel_data.xml.
	/// </summary>
	internal class LobCalculatorMapper
	{
		/// <summary>
		/// Person ids in a calculator block: "1" marks the leading person and "2" the second; the
		/// forward Map reads only persons with these ids, and the reverse Map writes them.
		/// </summary>
		private const string ID_PERSON_LEADING = "1";
		private const string ID_PERSON_SECOND = "2";

		/// <summary>
		/// Maps SelneRel_data.xml to <see cref="LobCalculator"/>.
		/// </summary>
		/// <param name="source">Source data</param>
		/// <param name="family">Family</param>
		/// <param name="isLight">LoB calculator is light flag</param>
		/// <returns>Mapped LoB calculator</returns>
		public LobCalculator Map(SelneRelData source, Family family, bool isLight)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// Family is set before any block is checked, so it is present even when no block
			// matches the flag and no person data gets mapped.
			var result = new LobCalculator
			{				
				Family = family
			};
			// The flag chooses exactly one block: with isLight true only BVGRechnerLight is read,
			// otherwise only BVGRechnerPro; if the chosen block is null, neither branch runs and
			// both person data stay unset.
			if (source.BVGRechnerLight != null && isLight)
			{
				result.IsLight = true;
				// SingleOrDefault returns null when no person has id "1", leaving the leading data
				// unset, and throws InvalidOperationException when two persons share that id.
				PersonBvg person1 = source.BVGRechnerLight.Person.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_LEADING, StringComparison.Ordinal));
				if (person1 != null)
				{
					result.LobCalculatorDataLeading = MapBvg(source.BVGRechnerLight, person1);
				}

				PersonBvg person2 = source.BVGRechnerLight.Person.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_SECOND, StringComparison.Ordinal));
				if (person2 != null)
				{
					result.LobCalculatorDataSecond = MapBvg(source.BVGRechnerLight, person2);
				}
			}

			if (source.BVGRechnerPro != null && !isLight)
			{
				result.IsLight = false;
				PersonBvg person1 = source.BVGRechnerPro.Person.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_LEADING, StringComparison.Ordinal));
				if (person1 != null)
				{
					result.LobCalculatorDataLeading = MapBvg(source.BVGRechnerPro, person1);
				}

				PersonBvg person2 = source.BVGRechnerPro.Person.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_SECOND, StringComparison.Ordinal));
				if (person2 != null)
				{
					result.LobCalculatorDataSecond = MapBvg(source.BVGRechnerPro, person2);
				}
			}	

			return result;
		}

		/// <summary>
		/// Maps <see cref="LobCalculator"/> to SelneRel_data.xml.
		/// </summary>
		/// <param name="source">Source</param>
		/// <returns>Mapped selnerel</returns>
		public SelneRelDataBVGRechner Map(LobCalculator source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// IsLight and Family are not written into the block; only the person data and the
			// leading person's plan definition reach the result.
			return MapBvg(source.LobCalculatorDataLeading, source.LobCalculatorDataSecond);
		}

		private LobCalculatorData MapBvg(SelneRelDataBVGRechner bvgData, PersonBvg personData)
		{
			// Each call builds a fresh plan definition, so the leading and second persons get
			// separate instances filled from the same block's plan fields.
			LobCalculatorData result = MapBvgPerson(personData);			
			var planDefinition = new LobCalculatorPlanDefinition();
			result.PlanDefinition = planDefinition;
			// ParseDecimalValue is called without a default, so a missing, empty or non-numeric
			// plan field throws InvalidOperationException and aborts the whole mapping; values are
			// read in invariant culture, so "0.068" parses as 0.068.
			planDefinition.AnnuityRateAbove = MappingHelper.ParseDecimalValue(bvgData.UmwSatzUeberObli);
			planDefinition.AnnuityRateLob = MappingHelper.ParseDecimalValue(bvgData.UmwSatzObli);
			planDefinition.ChildrenPensionAboveRate = MappingHelper.ParseDecimalValue(bvgData.SatzKinderRenteUeberObli);
			planDefinition.ChildrenPensionLobRate = MappingHelper.ParseDecimalValue(bvgData.SatzKinderRenteObli);
			planDefinition.CoordinationOffset = MappingHelper.ParseDecimalValue(bvgData.KoordAbzug);
			// KoordGesetz must be exactly "0" or "1"; any other text throws, because ParseBool
			// gets no default.
			planDefinition.IsCoordinationOffsetLaw = MappingHelper.ParseBool(bvgData.KoordGesetz);
			planDefinition.LobSavingsAboveInterest = MappingHelper.ParseDecimalValue(bvgData.GutschrUeberObli);
			planDefinition.LobSavingsInterest = MappingHelper.ParseDecimalValue(bvgData.GutschrObli);
			planDefinition.PlanDescription = bvgData.Plan;
			planDefinition.RiskBaseInvalidityPension = LobRiskBaseTypeMapper.Map(bvgData.InvRente);
			planDefinition.RiskBaseInvalidityPensionPart = MappingHelper.ParseDecimalValue(bvgData.InvRenteProzent);
			planDefinition.RiskBaseInvChildrenPension = LobRiskBaseTypeMapper.Map(bvgData.InvKindRente);
			planDefinition.RiskBaseInvChildrenPensionPart = MappingHelper.ParseDecimalValue(bvgData.InvKindRenteProzent);
			planDefinition.RiskBaseOrphansPension = LobRiskBaseTypeMapper.Map(bvgData.WaisenRente);
			planDefinition.RiskBaseOrphansPensionPart = MappingHelper.ParseDecimalValue(bvgData.WaisenRenteProzent);
			planDefinition.RiskBaseSpousePension = LobRiskBaseTypeMapper.Map(bvgData.EheRente);
			planDefinition.RiskBaseSpousePensionPart = MappingHelper.ParseDecimalValue(bvgData.EheRenteProzent);
			planDefinition.SalaryDefinitionAge = LobSalaryDefinitionTypeMapper.Map(bvgData.LohnDefAlter);
			planDefinition.SalaryDefinitionAgeAmount = MappingHelper.ParseDecimalValue(bvgData.MaxLohnAlter);
			planDefinition.SalaryDefinitionRisk = LobSalaryDefinitionTypeMapper.Map(bvgData.LohnDefRisiko);
			planDefinition.SalaryDefinitionRiskAmount = MappingHelper.ParseDecimalValue(bvgData.MaxLohnRisiko);

			// AgeGroups starts empty, so a block without Sparbeitrag entries still yields a
			// non-null, empty list.
			planDefinition.AgeGroups = new Collection<LobCalculatorAgeGroup>();
			if (bvgData.Sparbeitrag != null)
			{
				foreach (Sparbeitrag sparbeitrag in bvgData.Sparbeitrag)
				{
					// Only the Mann rate is read into the age group.
					var ageGroup = new LobCalculatorAgeGroup
					{
						Rate = MappingHelper.ParseDecimalValue(sparbeitrag.Mann)
					};
					// The combined label "65/66" is not an integer, so it is mapped to 66 before
					// parsing. Otherwise "45" becomes 45, an empty Von gives a null start age, and
					// any other non-integer text throws.
					if (string.Equals("65/66", sparbeitrag.Von, StringComparison.Ordinal))
					{
						ageGroup.StartAge = 66;
					}
					else
					{
						ageGroup.StartAge = MappingHelper.ParseNullableIntValue(sparbeitrag.Von);
					}

					planDefinition.AgeGroups.Add(ageGroup);
				}
			}

			return result;
		}

		private SelneRelDataBVGRechner MapBvg(LobCalculatorData bvgDataLeading, LobCalculatorData bvgDataSecond)
		{
			var result = new SelneRelDataBVGRechner();			
			// When the plan definition is null, all plan fields and savings contributions are left
			// at the defaults of SelneRelDataBVGRechner.
			LobCalculatorPlanDefinition planDefinition = bvgDataLeading.PlanDefinition;
			if (planDefinition != null)
			{
				// DecimalToString writes an unset value as an empty string and a set value in
				// invariant culture, e.g. 0.068m becomes "0.068".
				result.UmwSatzUeberObli = MappingHelper.DecimalToString(planDefinition.AnnuityRateAbove);
				result.UmwSatzObli = MappingHelper.DecimalToString(planDefinition.AnnuityRateLob);
				result.SatzKinderRenteUeberObli = MappingHelper.DecimalToString(planDefinition.ChildrenPensionAboveRate);
				result.SatzKinderRenteObli = MappingHelper.DecimalToString(planDefinition.ChildrenPensionLobRate);
				result.KoordAbzug = MappingHelper.DecimalToString(planDefinition.CoordinationOffset);
				// BoolToString writes "1" or "0", the only two values ParseBool accepts without a
				// default.
				result.KoordGesetz = MappingHelper.BoolToString(planDefinition.IsCoordinationOffsetLaw);
				result.GutschrUeberObli = MappingHelper.DecimalToString(planDefinition.LobSavingsAboveInterest);
				result.GutschrObli = MappingHelper.DecimalToString(planDefinition.LobSavingsInterest);
				result.Plan = planDefinition.PlanDescription;
				result.InvRente = LobRiskBaseTypeMapper.Map(planDefinition.RiskBaseInvalidityPension);
				result.InvRenteProzent = MappingHelper.DecimalToString(planDefinition.RiskBaseInvalidityPensionPart);
				result.InvKindRente = LobRiskBaseTypeMapper.Map(planDefinition.RiskBaseInvChildrenPension);
				result.InvKindRenteProzent = MappingHelper.DecimalToString(planDefinition.RiskBaseInvChildrenPensionPart);
				result.WaisenRente = LobRiskBaseTypeMapper.Map(planDefinition.RiskBaseOrphansPension);
				result.WaisenRenteProzent = MappingHelper.DecimalToString(planDefinition.RiskBaseOrphansPensionPart);
				result.EheRente = LobRiskBaseTypeMapper.Map(planDefinition.RiskBaseSpousePension);
				result.EheRenteProzent = MappingHelper.DecimalToString(planDefinition.RiskBaseSpousePensionPart);
				result.LohnDefAlter = LobSalaryDefinitionTypeMapper.Map(planDefinition.SalaryDefinitionAge);
				result.MaxLohnAlter = MappingHelper.DecimalToString(planDefinition.SalaryDefinitionAgeAmount);
				result.LohnDefRisiko = LobSalaryDefinitionTypeMapper.Map(planDefinition.SalaryDefinitionRisk);
				result.MaxLohnRisiko = MappingHelper.DecimalToString(planDefinition.SalaryDefinitionRiskAmount);

				// Sparbeitrag ids are a zero-based counter in list order, so three age groups get
				// ids "0", "1" and "2". A start age of 66 that was read from "65/66" is written
				// back as "66", and a null start age becomes an empty Von.
				int i = 0;
				foreach (LobCalculatorAgeGroup ageGroup in planDefinition.AgeGroups)
				{
					var sparbeitrag = new Sparbeitrag
					{
						id = MappingHelper.IntToString(i), Mann = MappingHelper.DecimalToString(ageGroup.Rate), Von = MappingHelper.IntToString(ageGroup.StartAge)
					};
					result.Sparbeitrag.Add(sparbeitrag);
					i++;
				}
			}

			// The leading person is always added with id "1"; the second is added with id "2" only
			// when present, so the block holds one or two persons.
			PersonBvg personLeading = MapBvgPerson(bvgDataLeading, ID_PERSON_LEADING);
			result.Person.Add(personLeading);

			if (bvgDataSecond != null)
			{
				PersonBvg personSecond = MapBvgPerson(bvgDataSecond, ID_PERSON_SECOND);
				result.Person.Add(personSecond);
			}

			return result;
		}

		private LobCalculatorData MapBvgPerson(PersonBvg personData)
		{
			// PensAlter is parsed without a default, so an empty or non-integer retirement age
			// throws. An empty Stichtag yields a null reference date, while a non-empty unparsable
			// one throws.
			var result = new LobCalculatorData
			{
				CapitalAmountAbove = MappingHelper.ParseDecimalValue(personData.StandUeberObli),
				CapitalAmountLob = MappingHelper.ParseDecimalValue(personData.StandObli),
				CapitalReferenceDate = MappingHelper.ParseNullableDateTime(personData.Stichtag),
				GrossSalary = MappingHelper.ParseDecimalValue(personData.Bruttolohn),
				RetirementAge = MappingHelper.ParseIntValue(personData.PensAlter)
			};

			return result;
		}

		private PersonBvg MapBvgPerson(LobCalculatorData personData, string id)
		{
			// Dates are written as yyyy-MM-dd in invariant culture, a form ParseNullableDateTime
			// reads back, and a null date becomes an empty string.
			var result = new PersonBvg
			{ 
				id = id,
				StandUeberObli = MappingHelper.DecimalToString(personData.CapitalAmountAbove),
				StandObli = MappingHelper.DecimalToString(personData.CapitalAmountLob),
				Stichtag = MappingHelper.DateTimeToString(personData.CapitalReferenceDate),
				Bruttolohn = MappingHelper.DecimalToString(personData.GrossSalary),
				PensAlter = MappingHelper.IntToString(personData.RetirementAge)
			};

			return result;
		}
	}
}
