using System.ComponentModel;
using System.Windows.Forms;
using Excel = NetOffice.ExcelApi;
using ObroVik.MSO;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using System.Reflection;
using System.Security.Policy;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin {
	/// <summary>
	/// Add-in Express XLL Add-in Module for Microsoft Excel
	/// </summary>
	public partial class XLLModule : ObroVik.MSO.ADXXLLModule {


		#region Add-in Express automatic code
		// Required by Add-in Express - do not modify
		// the methods within this region

		private void InitializeComponentPart2()
		{
			this.obdelixExcelParameterDescriptor132 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor133 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor134 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor135 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor136 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor137 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor138 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor139 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor140 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor141 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor142 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor143 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor666 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor688 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor16 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor144 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor145 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor146 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor147 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor148 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor149 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor150 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor151 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor152 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor153 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor154 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor155 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor156 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor157 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor158 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor159 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor160 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor161 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor162 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor163 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor667 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor689 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor27 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor489 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor490 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor491 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor492 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor493 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor494 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor495 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor496 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor497 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor498 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor499 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor500 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor501 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor502 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor503 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor504 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor505 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor564 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor565 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor486 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor664 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor690 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor26 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor466 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor467 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor468 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor469 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor470 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor471 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor472 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor473 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor474 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor475 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor476 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor477 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor478 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor479 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor480 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor481 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor482 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor483 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor484 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor485 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor665 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor691 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.AHVIVNichterwerbstaetig = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor576 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor487 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor488 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor566 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor567 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor568 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor569 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor570 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor571 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor572 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor573 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor574 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor575 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor577 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor578 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.AHVIVNichterwerbstaetigFR = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor591 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor579 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor580 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor581 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor582 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor583 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor584 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor585 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor586 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor587 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor588 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor589 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor590 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor592 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor593 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.Principal = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor594 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor595 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.PrincipalFR = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor596 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor597 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor28 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor617 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor618 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor29 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor619 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor620 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor42 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor621 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor622 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor623 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor624 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor625 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor662 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor43 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor626 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor627 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor628 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor629 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor630 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor663 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor44 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor631 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor632 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor633 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor634 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor635 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor636 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor637 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor638 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor639 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor640 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor641 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor642 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor45 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor643 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor644 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor645 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor646 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor647 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor648 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor649 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor650 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor651 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor652 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor653 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor654 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor46 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor655 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor47 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor656 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor48 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor657 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor49 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor658 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor50 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor668 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor669 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor673 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor674 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor670 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor672 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor675 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor676 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor677 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor671 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelFunctionDescriptor51 = new ObroVik.MSO.OBDELIXExcelFunctionDescriptor(this.components);
			this.obdelixExcelParameterDescriptor678 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor679 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor683 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor684 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor680 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor682 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor685 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor686 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor687 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor681 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor694 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor695 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor698 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			this.obdelixExcelParameterDescriptor699 = new ObroVik.MSO.OBDELIXExcelParameterDescriptor(this.components);
			// 
			// TaxAnalyzer
			// 
			this.TaxAnalyzer.CategoryName = "TaxAnalyzer";
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragVermoegen);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor1);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragEinkommen);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor2);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.VermoegenSpezial);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor3);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragVorsorgekapital);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor4);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragVorsorgekapitalQuelle);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor5);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.AbzugEinkommenVermoegen);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor6);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.AbzugBescheidenRentner);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor7);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragLiqGewinn);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor8);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragGrundstückgewinn);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor9);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragGrundstueckgewinn);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.FreibetragErbschaft);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor10);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.FreibetragSchenkung);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor11);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragErbschaft);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor12);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragSchenkung);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor13);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerrabattGE);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor14);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.VersionInfoDLL);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor15);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.VersionInfo);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor17);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuersatzKanton);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor18);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuersatzKirche);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor19);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuersatzGemeinde);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor20);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.GemeindeAusBfs);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor21);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.KantonAusBfs);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor22);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.BedingungTeilbestBeteiligung);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor23);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.BeteiligungSatzreduktion);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor24);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.BeteiligungSteuerbar);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor25);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerParameter);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor30);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.GemeindeExistiert);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor31);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.AHVNichterwerbstaetig);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor32);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.QuellensteuerTarif);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor33);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.QuellensteuerTarifListe);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor34);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.QuellensteuerEinkommen);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor35);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.QuellensteuerJahresausgleich);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor36);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.TargetMunicipality);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor37);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.WithTaxAnalyzer);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.VersionInfoData);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor38);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.Repartitionswert);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor39);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.RepartitionFactor);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor40);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.TaxesRealEstateTransfer);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor41);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.SteuerbetragKapital);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor16);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor27);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor26);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.AHVIVNichterwerbstaetig);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.AHVIVNichterwerbstaetigFR);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.Principal);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.PrincipalFR);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor28);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor29);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor42);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor43);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor44);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor45);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor46);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor47);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor48);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor49);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor50);
			this.TaxAnalyzer.FunctionDescriptors.Add(this.obdelixExcelFunctionDescriptor51);
			// 
			// SteuerbetragVermoegen
			// 
			this.SteuerbetragVermoegen.Description = "Berechnet die Vermögenssteuer";
			this.SteuerbetragVermoegen.FunctionName = "SteuerbetragVermoegen";
			this.SteuerbetragVermoegen.HelpTopicId = "2";
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor21);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor22);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor23);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor24);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor25);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor26);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor27);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor28);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor29);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor30);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor31);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor32);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor33);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor34);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor35);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor36);
			this.SteuerbetragVermoegen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor37);
			this.SteuerbetragVermoegen.UnicodeName = "SteuerbetragVermoegen";
			// 
			// obdelixExcelParameterDescriptor21
			// 
			this.obdelixExcelParameterDescriptor21.Description = "Vierstelliges Steuerjahr";
			this.obdelixExcelParameterDescriptor21.ParameterName = "steuerjahr";
			this.obdelixExcelParameterDescriptor21.UnicodeName = "Steuerjahr";
			// 
			// obdelixExcelParameterDescriptor22
			// 
			this.obdelixExcelParameterDescriptor22.Description = "1 Bund, 2 Kanton, 4 Gemeinde, 8 Kirche, 15 alle";
			this.obdelixExcelParameterDescriptor22.ParameterName = "steuernehmer";
			this.obdelixExcelParameterDescriptor22.UnicodeName = "Steuernehmer";
			// 
			// obdelixExcelParameterDescriptor23
			// 
			this.obdelixExcelParameterDescriptor23.Description = "Kanton (z.B. \'BE\')";
			this.obdelixExcelParameterDescriptor23.ParameterName = "kanton";
			this.obdelixExcelParameterDescriptor23.UnicodeName = "Kanton";
			// 
			// obdelixExcelParameterDescriptor24
			// 
			this.obdelixExcelParameterDescriptor24.Description = "Gemeinde (z.B. \'Bern\')";
			this.obdelixExcelParameterDescriptor24.ParameterName = "gemeinde";
			this.obdelixExcelParameterDescriptor24.UnicodeName = "Gemeinde";
			// 
			// obdelixExcelParameterDescriptor25
			// 
			this.obdelixExcelParameterDescriptor25.Description = "1 verheiratet, 2 ledig, 3 eingetragene Partnerschaft";
			this.obdelixExcelParameterDescriptor25.ParameterName = "zivilstand";
			this.obdelixExcelParameterDescriptor25.UnicodeName = "Zivilstand";
			// 
			// obdelixExcelParameterDescriptor26
			// 
			this.obdelixExcelParameterDescriptor26.Description = "Zu besteuernder Betrag";
			this.obdelixExcelParameterDescriptor26.ParameterName = "betrag";
			this.obdelixExcelParameterDescriptor26.UnicodeName = "Betrag";
			// 
			// obdelixExcelParameterDescriptor27
			// 
			this.obdelixExcelParameterDescriptor27.Description = "0 andere / keine, 1 ev. ref., 2 röm. kath., 3 christkath., 4 jüdisch [optional]";
			this.obdelixExcelParameterDescriptor27.ParameterName = "konfession1";
			this.obdelixExcelParameterDescriptor27.UnicodeName = "Konfession1";
			// 
			// obdelixExcelParameterDescriptor28
			// 
			this.obdelixExcelParameterDescriptor28.Description = "0 andere / keine, 1 ev. ref., 2 röm. kath., 3 christkath., 4 jüdisch [optional]";
			this.obdelixExcelParameterDescriptor28.ParameterName = "konfession2";
			this.obdelixExcelParameterDescriptor28.UnicodeName = "Konfession2";
			// 
			// obdelixExcelParameterDescriptor29
			// 
			this.obdelixExcelParameterDescriptor29.Description = "Nur für Gemeinden mit mehreren Kirchgemeinden [optional]";
			this.obdelixExcelParameterDescriptor29.ParameterName = "kirchgde1";
			this.obdelixExcelParameterDescriptor29.UnicodeName = "Kirchgde1";
			// 
			// obdelixExcelParameterDescriptor30
			// 
			this.obdelixExcelParameterDescriptor30.Description = "Nur für Gemeinden mit mehreren Kirchgemeinden [optional]";
			this.obdelixExcelParameterDescriptor30.ParameterName = "kirchgde2";
			this.obdelixExcelParameterDescriptor30.UnicodeName = "Kirchgde2";
			// 
			// obdelixExcelParameterDescriptor31
			// 
			this.obdelixExcelParameterDescriptor31.Description = "Anzahl der Kinder [optional]";
			this.obdelixExcelParameterDescriptor31.ParameterName = "anzKinder";
			this.obdelixExcelParameterDescriptor31.UnicodeName = "AnzKinder";
			// 
			// obdelixExcelParameterDescriptor32
			// 
			this.obdelixExcelParameterDescriptor32.Description = "0 Normal, 1 Grenzsteuersatz, 2 Steuerdifferenz auf Differenzbetrag, 4 Einheitssteue" +
    "r";
			this.obdelixExcelParameterDescriptor32.ParameterName = "berechnung";
			this.obdelixExcelParameterDescriptor32.UnicodeName = "Berechnung";
			// 
			// obdelixExcelParameterDescriptor33
			// 
			this.obdelixExcelParameterDescriptor33.Description = "Differenzbetrag [optional]";
			this.obdelixExcelParameterDescriptor33.ParameterName = "diffbetrag";
			this.obdelixExcelParameterDescriptor33.UnicodeName = "DiffBetrag";
			// 
			// obdelixExcelParameterDescriptor34
			// 
			this.obdelixExcelParameterDescriptor34.Description = "Unterschiedliche Belegung, siehe Hilfe";
			this.obdelixExcelParameterDescriptor34.ParameterName = "spezial";
			this.obdelixExcelParameterDescriptor34.UnicodeName = "Spezial";
			// 
			// obdelixExcelParameterDescriptor35
			// 
			this.obdelixExcelParameterDescriptor35.Description = "Prov. Gesetzänderungen berücksichtigen? (0 nein / 1 ja) [Optional]";
			this.obdelixExcelParameterDescriptor35.ParameterName = "withtentatives";
			this.obdelixExcelParameterDescriptor35.UnicodeName = "Prov";
			// 
			// obdelixExcelParameterDescriptor36
			// 
			this.obdelixExcelParameterDescriptor36.Description = "Satzbestimmendes Vermögen [Optional]";
			this.obdelixExcelParameterDescriptor36.ParameterName = "satzBestKtGde";
			this.obdelixExcelParameterDescriptor36.UnicodeName = "SatzBest";
			// 
			// obdelixExcelParameterDescriptor37
			// 
			this.obdelixExcelParameterDescriptor37.Description = "Vermögen aus qualifizierter Beteiligung [Optional]";
			this.obdelixExcelParameterDescriptor37.ParameterName = "QualBetKtGde";
			this.obdelixExcelParameterDescriptor37.UnicodeName = "QualBet";
			// 
			// obdelixExcelFunctionDescriptor1
			// 
			this.obdelixExcelFunctionDescriptor1.Description = "Calcule l\'impôt sur la fortune";
			this.obdelixExcelFunctionDescriptor1.FunctionName = "SteuerbetragVermoegenFR";
			this.obdelixExcelFunctionDescriptor1.HelpTopicId = "2";
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor217);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor219);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor285);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor286);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor287);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor288);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor289);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor290);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor291);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor292);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor293);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor294);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor295);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor296);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor297);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor298);
			this.obdelixExcelFunctionDescriptor1.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor299);
			this.obdelixExcelFunctionDescriptor1.UnicodeName = "ImpotFortune";
			// 
			// obdelixExcelParameterDescriptor217
			// 
			this.obdelixExcelParameterDescriptor217.Description = "Année fiscale à 4 chiffres";
			this.obdelixExcelParameterDescriptor217.ParameterName = "steuerjahr";
			this.obdelixExcelParameterDescriptor217.UnicodeName = "AnneeFisc";
			// 
			// obdelixExcelParameterDescriptor219
			// 
			this.obdelixExcelParameterDescriptor219.Description = "1 Conféd., 2 canton, 4 commune, 8 paroisse, 15 touts";
			this.obdelixExcelParameterDescriptor219.ParameterName = "steuernehmer";
			this.obdelixExcelParameterDescriptor219.UnicodeName = "Percepteur";
			// 
			// obdelixExcelParameterDescriptor285
			// 
			this.obdelixExcelParameterDescriptor285.Description = "Canton (p.e. \'VD\')";
			this.obdelixExcelParameterDescriptor285.ParameterName = "kanton";
			this.obdelixExcelParameterDescriptor285.UnicodeName = "Canton";
			// 
			// obdelixExcelParameterDescriptor286
			// 
			this.obdelixExcelParameterDescriptor286.Description = "Commune (p.e. \'Lausanne\')";
			this.obdelixExcelParameterDescriptor286.ParameterName = "gemeinde";
			this.obdelixExcelParameterDescriptor286.UnicodeName = "Commune";
			// 
			// obdelixExcelParameterDescriptor287
			// 
			this.obdelixExcelParameterDescriptor287.Description = "1 marié, 2 célibataire, 3 partenariat enregistré";
			this.obdelixExcelParameterDescriptor287.ParameterName = "zivilstand";
			this.obdelixExcelParameterDescriptor287.UnicodeName = "EtatCivil";
			// 
			// obdelixExcelParameterDescriptor288
			// 
			this.obdelixExcelParameterDescriptor288.Description = "Montant è déclarer";
			this.obdelixExcelParameterDescriptor288.ParameterName = "betrag";
			this.obdelixExcelParameterDescriptor288.UnicodeName = "Montant";
			// 
			// obdelixExcelParameterDescriptor289
			// 
			this.obdelixExcelParameterDescriptor289.Description = "0 divers / aucune, 1 ref., 2 cath. rom., 3 cath. crét., 4 juif [optional]";
			this.obdelixExcelParameterDescriptor289.ParameterName = "konfession1";
			this.obdelixExcelParameterDescriptor289.UnicodeName = "confession1";
			// 
			// obdelixExcelParameterDescriptor290
			// 
			this.obdelixExcelParameterDescriptor290.Description = "0 divers / aucune, 1 ref., 2 cath. rom., 3 cath. crét., 4 juif [optional]";
			this.obdelixExcelParameterDescriptor290.ParameterName = "konfession2";
			this.obdelixExcelParameterDescriptor290.UnicodeName = "confession2";
			// 
			// obdelixExcelParameterDescriptor291
			// 
			this.obdelixExcelParameterDescriptor291.Description = "Seulement pour commune avec différent paroisse [optional]";
			this.obdelixExcelParameterDescriptor291.ParameterName = "kirchgde1";
			this.obdelixExcelParameterDescriptor291.UnicodeName = "paroisse1";
			// 
			// obdelixExcelParameterDescriptor292
			// 
			this.obdelixExcelParameterDescriptor292.Description = "Seulement pour commune avec différent paroisse [optional]";
			this.obdelixExcelParameterDescriptor292.ParameterName = "kirchgde2";
			this.obdelixExcelParameterDescriptor292.UnicodeName = "paroisse2";
			// 
			// obdelixExcelParameterDescriptor293
			// 
			this.obdelixExcelParameterDescriptor293.Description = "Nombre d\'enfants";
			this.obdelixExcelParameterDescriptor293.ParameterName = "anzKinder";
			this.obdelixExcelParameterDescriptor293.UnicodeName = "Enfants";
			// 
			// obdelixExcelParameterDescriptor294
			// 
			this.obdelixExcelParameterDescriptor294.Description = "Calcul: 0 normal, 1 taux d\'imp. marginal, 2 différence, 4 impôt à taux unique";
			this.obdelixExcelParameterDescriptor294.ParameterName = "berechnung";
			this.obdelixExcelParameterDescriptor294.UnicodeName = "Calcul";
			// 
			// obdelixExcelParameterDescriptor295
			// 
			this.obdelixExcelParameterDescriptor295.Description = "Différence d\'imposition [optional]";
			this.obdelixExcelParameterDescriptor295.ParameterName = "diffbetrag";
			this.obdelixExcelParameterDescriptor295.UnicodeName = "DiffMontant";
			// 
			// obdelixExcelParameterDescriptor296
			// 
			this.obdelixExcelParameterDescriptor296.Description = "Différents allocations, voir l\'aide";
			this.obdelixExcelParameterDescriptor296.ParameterName = "spezial";
			this.obdelixExcelParameterDescriptor296.UnicodeName = "Special";
			// 
			// obdelixExcelParameterDescriptor297
			// 
			this.obdelixExcelParameterDescriptor297.Description = "Tenir compte des changements LI provisoire? (0 non / 1 oui) [Optional]";
			this.obdelixExcelParameterDescriptor297.ParameterName = "withtentatives";
			this.obdelixExcelParameterDescriptor297.UnicodeName = "Prov";
			// 
			// obdelixExcelParameterDescriptor298
			// 
			this.obdelixExcelParameterDescriptor298.Description = "Revenu déterminant fortune [optional]";
			this.obdelixExcelParameterDescriptor298.ParameterName = "satzBestKtGde";
			this.obdelixExcelParameterDescriptor298.UnicodeName = "DetTauxCtCom";
			// 
			// obdelixExcelParameterDescriptor299
			// 
			this.obdelixExcelParameterDescriptor299.Description = "Fortune en participations qualifiées [Optional]";
			this.obdelixExcelParameterDescriptor299.ParameterName = "qualBetKtGde";
			this.obdelixExcelParameterDescriptor299.UnicodeName = "PartQualCtCom";
			// 
			// SteuerbetragEinkommen
			// 
			this.SteuerbetragEinkommen.Description = "Berechnet die Einkommenssteuer";
			this.SteuerbetragEinkommen.FunctionName = "SteuerbetragEinkommen";
			this.SteuerbetragEinkommen.HelpTopicId = "1";
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor1);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor2);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor3);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor4);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor5);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor6);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor7);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor8);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor9);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor10);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor11);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor12);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor13);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor14);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor15);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor16);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor17);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor18);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor19);
			this.SteuerbetragEinkommen.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor20);
			this.SteuerbetragEinkommen.UnicodeName = "SteuerbetragEinkommen";
			// 
			// obdelixExcelParameterDescriptor1
			// 
			this.obdelixExcelParameterDescriptor1.Description = "Vierstelliges Steuerjahr";
			this.obdelixExcelParameterDescriptor1.ParameterName = "steuerjahr";
			this.obdelixExcelParameterDescriptor1.UnicodeName = "Steuerjahr";
			// 
			// obdelixExcelParameterDescriptor2
			// 
			this.obdelixExcelParameterDescriptor2.Description = "1 Bund, 2 Kanton, 4 Gemeinde, 8 Kirche, 15 alle";
			this.obdelixExcelParameterDescriptor2.ParameterName = "steuernehmer";
			this.obdelixExcelParameterDescriptor2.UnicodeName = "Steuernehmer";
			// 
			// obdelixExcelParameterDescriptor3
			// 
			this.obdelixExcelParameterDescriptor3.Description = "Kanton (z.B. \'BE\')";
			this.obdelixExcelParameterDescriptor3.ParameterName = "kanton";
			this.obdelixExcelParameterDescriptor3.UnicodeName = "Kanton";
			// 
			// obdelixExcelParameterDescriptor4
			// 
			this.obdelixExcelParameterDescriptor4.Description = "Gemeinde (z.B. \'Bern\')";
			this.obdelixExcelParameterDescriptor4.ParameterName = "gemeinde";
			this.obdelixExcelParameterDescriptor4.UnicodeName = "Gemeinde";
			// 
			// obdelixExcelParameterDescriptor5
			// 
			this.obdelixExcelParameterDescriptor5.Description = "1 verheiratet, 2 ledig, 3 eingetragene Partnerschaft";
			this.obdelixExcelParameterDescriptor5.ParameterName = "zivilstand";
			this.obdelixExcelParameterDescriptor5.UnicodeName = "Zivilstand";
			// 
			// obdelixExcelParameterDescriptor6
			// 
			this.obdelixExcelParameterDescriptor6.Description = "Steuerbares Einkommen Bundessteuer";
			this.obdelixExcelParameterDescriptor6.ParameterName = "betragBund";
			this.obdelixExcelParameterDescriptor6.UnicodeName = "BetragBund";
			// 
			// obdelixExcelParameterDescriptor7
			// 
			this.obdelixExcelParameterDescriptor7.Description = "Steuerbares Einkommen Kantons-, Gemeinde- und Kirchensteuer";
			this.obdelixExcelParameterDescriptor7.ParameterName = "BetragKtGde";
			this.obdelixExcelParameterDescriptor7.UnicodeName = "BetragKtGde";
			// 
			// obdelixExcelParameterDescriptor8
			// 
			this.obdelixExcelParameterDescriptor8.Description = "0 andere / keine, 1 ev. ref., 2 röm. kath., 3 christkath., 4 jüdisch [optional] ";
			this.obdelixExcelParameterDescriptor8.ParameterName = "konfession1";
			this.obdelixExcelParameterDescriptor8.UnicodeName = "Konfession1";
			// 
			// obdelixExcelParameterDescriptor9
			// 
			this.obdelixExcelParameterDescriptor9.Description = "0 andere / keine, 1 ev. ref., 2 röm. kath., 3 christkath., 4 jüdisch [optional] ";
			this.obdelixExcelParameterDescriptor9.ParameterName = "konfession2";
			this.obdelixExcelParameterDescriptor9.UnicodeName = "Konfession2";
			// 
			// obdelixExcelParameterDescriptor10
			// 
			this.obdelixExcelParameterDescriptor10.Description = "Nur für Gemeinden mit mehreren Kirchgemeinden [optional]";
			this.obdelixExcelParameterDescriptor10.ParameterName = "kirchgde1";
			this.obdelixExcelParameterDescriptor10.UnicodeName = "Kirchgde1";
			// 
			// obdelixExcelParameterDescriptor11
			// 
			this.obdelixExcelParameterDescriptor11.Description = "Nur für Gemeinden mit mehreren Kirchgemeinden [optional]";
			this.obdelixExcelParameterDescriptor11.ParameterName = "kirchgde2";
			this.obdelixExcelParameterDescriptor11.UnicodeName = "Kirchgde2";
			// 
			// obdelixExcelParameterDescriptor12
			// 
			this.obdelixExcelParameterDescriptor12.Description = "Anzahl der Kinder [optional]";
			this.obdelixExcelParameterDescriptor12.ParameterName = "anzKinder";
			this.obdelixExcelParameterDescriptor12.UnicodeName = "AnzKinder";
			// 
			// obdelixExcelParameterDescriptor13
			// 
			this.obdelixExcelParameterDescriptor13.Description = "0 Normal, 1 Grenzsteuersatz, 2 Steuerdifferenz auf Differenzbetrag";
			this.obdelixExcelParameterDescriptor13.ParameterName = "berechnung";
			this.obdelixExcelParameterDescriptor13.UnicodeName = "Berechnung";
			// 
			// obdelixExcelParameterDescriptor14
			// 
			this.obdelixExcelParameterDescriptor14.Description = "Differenzbetrag [optional]";
			this.obdelixExcelParameterDescriptor14.ParameterName = "diffbetrag";
			this.obdelixExcelParameterDescriptor14.UnicodeName = "DiffBetrag";
			// 
			// obdelixExcelParameterDescriptor15
			// 
			this.obdelixExcelParameterDescriptor15.Description = "Unterschiedliche Belegung, siehe Hilfe";
			this.obdelixExcelParameterDescriptor15.ParameterName = "spezial";
			this.obdelixExcelParameterDescriptor15.UnicodeName = "Spezial";
			// 
			// obdelixExcelParameterDescriptor16
			// 
			this.obdelixExcelParameterDescriptor16.Description = "Prov. Gesetzänderungen berücksichtigen? (0 nein / 1 ja) [Optional]";
			this.obdelixExcelParameterDescriptor16.ParameterName = "withtentatives";
			this.obdelixExcelParameterDescriptor16.UnicodeName = "Prov";
			// 
			// obdelixExcelParameterDescriptor17
			// 
			this.obdelixExcelParameterDescriptor17.Description = "Satzbestimmendes Einkommen Bundessteuer [Optional]";
			this.obdelixExcelParameterDescriptor17.ParameterName = "satzbestBund";
			this.obdelixExcelParameterDescriptor17.UnicodeName = "SatzBestBd";
			// 
			// obdelixExcelParameterDescriptor18
			// 
			this.obdelixExcelParameterDescriptor18.Description = "Satzbestimmendes Einkommen Kantons-, Gemeinde- und Kirchensteuer [Optional]";
			this.obdelixExcelParameterDescriptor18.ParameterName = "satzBestKtGde";
			this.obdelixExcelParameterDescriptor18.UnicodeName = "SatzBestKt";
			// 
			// obdelixExcelParameterDescriptor19
			// 
			this.obdelixExcelParameterDescriptor19.Description = "Dividenden aus qual. Bet. Bund [Optional]";
			this.obdelixExcelParameterDescriptor19.ParameterName = "qualBetBund";
			this.obdelixExcelParameterDescriptor19.UnicodeName = "QualBetBd";
			// 
			// obdelixExcelParameterDescriptor20
			// 
			this.obdelixExcelParameterDescriptor20.Description = "Dividenden aus qual. Bet. Kanton und Gemeinde [Optional]";
			this.obdelixExcelParameterDescriptor20.ParameterName = "QualBetKtGde";
			this.obdelixExcelParameterDescriptor20.UnicodeName = "QualBetKt";
			// 
			// obdelixExcelFunctionDescriptor2
			// 
			this.obdelixExcelFunctionDescriptor2.Description = "Calcul l\'impôt sur le revenu";
			this.obdelixExcelFunctionDescriptor2.FunctionName = "SteuerbetragEinkommenFR";
			this.obdelixExcelFunctionDescriptor2.HelpTopicId = "1";
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor300);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor301);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor302);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor303);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor304);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor305);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor306);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor307);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor308);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor309);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor310);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor311);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor312);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor313);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor314);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor315);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor316);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor317);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor318);
			this.obdelixExcelFunctionDescriptor2.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor319);
			this.obdelixExcelFunctionDescriptor2.UnicodeName = "ImpotRevenu";
			// 
			// obdelixExcelParameterDescriptor300
			// 
			this.obdelixExcelParameterDescriptor300.AcceptAsArray = false;
			this.obdelixExcelParameterDescriptor300.Description = "Année fiscale à 4 chiffres";
			this.obdelixExcelParameterDescriptor300.ParameterName = "steuerjahr";
			this.obdelixExcelParameterDescriptor300.UnicodeName = "AnneeFisc";
			// 
			// obdelixExcelParameterDescriptor301
			// 
			this.obdelixExcelParameterDescriptor301.Description = "1 Conféd., 2 canton, 4 commune, 8 paroisse, 15 touts";
			this.obdelixExcelParameterDescriptor301.ParameterName = "steuernehmer";
			this.obdelixExcelParameterDescriptor301.UnicodeName = "Percepteur";
			// 
			// obdelixExcelParameterDescriptor302
			// 
			this.obdelixExcelParameterDescriptor302.Description = "Canton (p.e. \'VD\')";
			this.obdelixExcelParameterDescriptor302.ParameterName = "kanton";
			this.obdelixExcelParameterDescriptor302.UnicodeName = "Canton";
			// 
			// obdelixExcelParameterDescriptor303
			// 
			this.obdelixExcelParameterDescriptor303.Description = "Commune (p.e. \'Lausanne\')";
			this.obdelixExcelParameterDescriptor303.ParameterName = "gemeinde";
			this.obdelixExcelParameterDescriptor303.UnicodeName = "Commune";
			// 
			// obdelixExcelParameterDescriptor304
			// 
			this.obdelixExcelParameterDescriptor304.Description = "1 marié, 2 célibataire, 3 partenariat enregistré";
			this.obdelixExcelParameterDescriptor304.ParameterName = "zivilstand";
			this.obdelixExcelParameterDescriptor304.UnicodeName = "EtaCivil";
			// 
			// obdelixExcelParameterDescriptor305
			// 
			this.obdelixExcelParameterDescriptor305.Description = "Revenu imposable IFD";
			this.obdelixExcelParameterDescriptor305.ParameterName = "betragBund";
			this.obdelixExcelParameterDescriptor305.UnicodeName = "MontantConf";
			// 
			// obdelixExcelParameterDescriptor306
			// 
			this.obdelixExcelParameterDescriptor306.Description = "Revenu imposable canton/commune/paroisse";
			this.obdelixExcelParameterDescriptor306.ParameterName = "betragKtGde";
			this.obdelixExcelParameterDescriptor306.UnicodeName = "MontantCtCom";
			// 
			// obdelixExcelParameterDescriptor307
			// 
			this.obdelixExcelParameterDescriptor307.Description = "0 divers / aucune, 1 ref., 2 cath. rom., 3 cath. crét., 4 juif [optional]";
			this.obdelixExcelParameterDescriptor307.ParameterName = "konfession1";
			this.obdelixExcelParameterDescriptor307.UnicodeName = "Confession1";
			// 
			// obdelixExcelParameterDescriptor308
			// 
			this.obdelixExcelParameterDescriptor308.Description = "0 divers / aucune, 1 ref., 2 cath. rom., 3 cath. crét., 4 juif [optional]";
			this.obdelixExcelParameterDescriptor308.ParameterName = "konfession2";
			this.obdelixExcelParameterDescriptor308.UnicodeName = "Confession2";
			// 
			// obdelixExcelParameterDescriptor309
			// 
			this.obdelixExcelParameterDescriptor309.Description = "Seulement pour commune avec différent paroisse [optional]";
			this.obdelixExcelParameterDescriptor309.ParameterName = "kirchgde1";
			this.obdelixExcelParameterDescriptor309.UnicodeName = "Paroisse1";
			// 
			// obdelixExcelParameterDescriptor310
			// 
			this.obdelixExcelParameterDescriptor310.Description = "Seulement pour commune avec différent paroisse [optional]";
			this.obdelixExcelParameterDescriptor310.ParameterName = "kirchgde2";
			this.obdelixExcelParameterDescriptor310.UnicodeName = "Paroisse2";
			// 
			// obdelixExcelParameterDescriptor311
			// 
			this.obdelixExcelParameterDescriptor311.Description = "Nombre d\'enfants";
			this.obdelixExcelParameterDescriptor311.ParameterName = "anzKinder";
			this.obdelixExcelParameterDescriptor311.UnicodeName = "Enfants";
			// 
			// obdelixExcelParameterDescriptor312
			// 
			this.obdelixExcelParameterDescriptor312.Description = "Calcul: 0 Normal, 1 taux d\'imp. marginal, 2 différence";
			this.obdelixExcelParameterDescriptor312.ParameterName = "berechnung";
			this.obdelixExcelParameterDescriptor312.UnicodeName = "Calcul";
			// 
			// obdelixExcelParameterDescriptor313
			// 
			this.obdelixExcelParameterDescriptor313.Description = "Différence d\'imposition [optional]";
			this.obdelixExcelParameterDescriptor313.ParameterName = "diffbetrag";
			this.obdelixExcelParameterDescriptor313.UnicodeName = "DiffMontant";
			// 
			// obdelixExcelParameterDescriptor314
			// 
			this.obdelixExcelParameterDescriptor314.Description = "Différents allocations, voir l\'aide";
			this.obdelixExcelParameterDescriptor314.ParameterName = "spezial";
			this.obdelixExcelParameterDescriptor314.UnicodeName = "Special";
			// 
			// obdelixExcelParameterDescriptor315
			// 
			this.obdelixExcelParameterDescriptor315.Description = "Tenir compte des changements LI provisoire? (0 non / 1 oui) [Optional]";
			this.obdelixExcelParameterDescriptor315.ParameterName = "withtentatives";
			this.obdelixExcelParameterDescriptor315.UnicodeName = "Prov";
			// 
			// obdelixExcelParameterDescriptor316
			// 
			this.obdelixExcelParameterDescriptor316.Description = "Revenu déterminant pour le taux (conféd.) [optional]";
			this.obdelixExcelParameterDescriptor316.ParameterName = "satzbestBund";
			this.obdelixExcelParameterDescriptor316.UnicodeName = "DetTauxIFD";
			// 
			// obdelixExcelParameterDescriptor317
			// 
			this.obdelixExcelParameterDescriptor317.Description = "Revenu déterminant pour le taux (canton/commune/paroisse) [optional]";
			this.obdelixExcelParameterDescriptor317.ParameterName = "satzBestKtGde";
			this.obdelixExcelParameterDescriptor317.UnicodeName = "DetTauxCtCom";
			// 
			// obdelixExcelParameterDescriptor318
			// 
			this.obdelixExcelParameterDescriptor318.Description = "Dividendes des participations qualifiées IFD [optional]";
			this.obdelixExcelParameterDescriptor318.ParameterName = "qualBetBund";
			this.obdelixExcelParameterDescriptor318.UnicodeName = "PartQualFd";
			// 
			// obdelixExcelParameterDescriptor319
			// 
			this.obdelixExcelParameterDescriptor319.Description = "Dividendes des participations qualifiées Canton et Commune [optional]";
			this.obdelixExcelParameterDescriptor319.ParameterName = "qualBetKtGde";
			this.obdelixExcelParameterDescriptor319.UnicodeName = "PartQualCtCom";
			// 
			// VermoegenSpezial
			// 
			this.VermoegenSpezial.Description = "Ermittelt den kantonsabhängigen Spezial-Parameter für SteuerbetragVermoegen";
			this.VermoegenSpezial.FunctionName = "VermoegenSpezial";
			this.VermoegenSpezial.HelpTopicId = "35";
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor245);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor246);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor247);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor248);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor249);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor250);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor252);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor251);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor169);
			this.VermoegenSpezial.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor176);
			this.VermoegenSpezial.UnicodeName = "VermoegenSpezial";
			// 
			// obdelixExcelParameterDescriptor245
			// 
			this.obdelixExcelParameterDescriptor245.Description = "Vierstelliges Steuerjahr";
			this.obdelixExcelParameterDescriptor245.ParameterName = "steuerjahr";
			this.obdelixExcelParameterDescriptor245.UnicodeName = "Steuerjahr";
			// 
			// obdelixExcelParameterDescriptor246
			// 
			this.obdelixExcelParameterDescriptor246.Description = "Kanton (z.B. \'BE\')";
			this.obdelixExcelParameterDescriptor246.ParameterName = "kanton";
			this.obdelixExcelParameterDescriptor246.UnicodeName = "Kanton";
			// 
			// obdelixExcelParameterDescriptor247
			// 
			this.obdelixExcelParameterDescriptor247.Description = "Vermögensertrag (BE, BS, GE, VD)";
			this.obdelixExcelParameterDescriptor247.ParameterName = "vermögensertrag";
			this.obdelixExcelParameterDescriptor247.UnicodeName = "Vermögensertrag";
			// 
			// obdelixExcelParameterDescriptor248
			// 
			this.obdelixExcelParameterDescriptor248.Description = "Dividende aus qualifizierter Beteiligung (AI)";
			this.obdelixExcelParameterDescriptor248.ParameterName = "dividendeQualifiziert";
			this.obdelixExcelParameterDescriptor248.UnicodeName = "DividendeQualifiziert";
			// 
			// obdelixExcelParameterDescriptor249
			// 
			this.obdelixExcelParameterDescriptor249.Description = "steuerbares Einkommen (GE, VD)";
			this.obdelixExcelParameterDescriptor249.ParameterName = "einkommenSteuerbar";
			this.obdelixExcelParameterDescriptor249.UnicodeName = "EinkommenSteuerbar";
			// 
			// obdelixExcelParameterDescriptor250
			// 
			this.obdelixExcelParameterDescriptor250.Description = "satzbestimmendes Einkommen (AI, GE, VD)";
			this.obdelixExcelParameterDescriptor250.ParameterName = "einkommenSatzbestimmend";
			this.obdelixExcelParameterDescriptor250.UnicodeName = "EinkommenSatzbestimmend";
			// 
			// obdelixExcelParameterDescriptor252
			// 
			this.obdelixExcelParameterDescriptor252.Description = "Nettoeinkommen (GE, VD)";
			this.obdelixExcelParameterDescriptor252.ParameterName = "einkommenNetto";
			this.obdelixExcelParameterDescriptor252.UnicodeName = "EinkommenNetto";
			// 
			// obdelixExcelParameterDescriptor251
			// 
			this.obdelixExcelParameterDescriptor251.Description = "Sozialabzüge Einkommen (BS)";
			this.obdelixExcelParameterDescriptor251.ParameterName = "sozialabzügeEinkommen";
			this.obdelixExcelParameterDescriptor251.UnicodeName = "SozialabzügeEinkommen";
			// 
			// obdelixExcelParameterDescriptor169
			// 
			this.obdelixExcelParameterDescriptor169.Description = "Einkommenssteuern (AG)";
			this.obdelixExcelParameterDescriptor169.ParameterName = "einkommenSteuern";
			this.obdelixExcelParameterDescriptor169.UnicodeName = "SteuernEinkommen";
			// 
			// obdelixExcelParameterDescriptor176
			// 
			this.obdelixExcelParameterDescriptor176.Description = "ReserveParameter";
			this.obdelixExcelParameterDescriptor176.ParameterName = "reserveParameter";
			this.obdelixExcelParameterDescriptor176.UnicodeName = "ReserveParameter";
			// 
			// obdelixExcelFunctionDescriptor3
			// 
			this.obdelixExcelFunctionDescriptor3.Description = "Calcule le paramètre spécial de la fonction ImpotFortune";
			this.obdelixExcelFunctionDescriptor3.FunctionName = "VermoegenSpezialFR";
			this.obdelixExcelFunctionDescriptor3.HelpTopicId = "35";
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor320);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor321);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor322);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor323);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor324);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor325);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor326);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor327);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor328);
			this.obdelixExcelFunctionDescriptor3.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor329);
			this.obdelixExcelFunctionDescriptor3.UnicodeName = "FortuneSpecial";
			// 
			// obdelixExcelParameterDescriptor320
			// 
			this.obdelixExcelParameterDescriptor320.Description = "Année fiscale à 4 chiffres";
			this.obdelixExcelParameterDescriptor320.ParameterName = "steuerjahr";
			this.obdelixExcelParameterDescriptor320.UnicodeName = "AnneeFisc";
			// 
			// obdelixExcelParameterDescriptor321
			// 
			this.obdelixExcelParameterDescriptor321.Description = "Canton (p.e. \'VD\')";
			this.obdelixExcelParameterDescriptor321.ParameterName = "kanton";
			this.obdelixExcelParameterDescriptor321.UnicodeName = "Canton";
			// 
			// obdelixExcelParameterDescriptor322
			// 
			this.obdelixExcelParameterDescriptor322.Description = "Rendement fortune (BE, BS, GE, VD)";
			this.obdelixExcelParameterDescriptor322.ParameterName = "vermögensertrag";
			this.obdelixExcelParameterDescriptor322.UnicodeName = "RendementFortune";
			// 
			// obdelixExcelParameterDescriptor323
			// 
			this.obdelixExcelParameterDescriptor323.Description = "Dividendes des participations qualifiées (AI)";
			this.obdelixExcelParameterDescriptor323.ParameterName = "dividendeQualifiziert";
			this.obdelixExcelParameterDescriptor323.UnicodeName = "DividendeImposable";
			// 
			// obdelixExcelParameterDescriptor324
			// 
			this.obdelixExcelParameterDescriptor324.Description = "Revenu imposable (GE, VD)";
			this.obdelixExcelParameterDescriptor324.ParameterName = "einkommenSteuerbar";
			this.obdelixExcelParameterDescriptor324.UnicodeName = "RevenuImposable";
			// 
			// obdelixExcelParameterDescriptor325
			// 
			this.obdelixExcelParameterDescriptor325.Description = "Revenu déterminant (AI, GE, VD)";
			this.obdelixExcelParameterDescriptor325.ParameterName = "einkommenSatzbestimmend";
			this.obdelixExcelParameterDescriptor325.UnicodeName = "RevenuTaux";
			// 
			// obdelixExcelParameterDescriptor326
			// 
			this.obdelixExcelParameterDescriptor326.Description = "Revenu net (GE, VD)";
			this.obdelixExcelParameterDescriptor326.ParameterName = "einkommenNetto";
			this.obdelixExcelParameterDescriptor326.UnicodeName = "RevenuNet";
			// 
			// obdelixExcelParameterDescriptor327
			// 
			this.obdelixExcelParameterDescriptor327.Description = "Déductions sociales sur le Revenu (BS)";
			this.obdelixExcelParameterDescriptor327.ParameterName = "sozialabzügeEinkommen";
			this.obdelixExcelParameterDescriptor327.UnicodeName = "DeductionsSocialesRevenu";
			// 
			// obdelixExcelParameterDescriptor328
			// 
			this.obdelixExcelParameterDescriptor328.Description = "Impôts sur le revenu (AG)";
			this.obdelixExcelParameterDescriptor328.ParameterName = "einkommenSteuern";
		}

		#endregion
	}
}
