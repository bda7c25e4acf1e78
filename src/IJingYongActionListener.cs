using Antlr4.Runtime.Misc;
using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6")]
[System.CLSCompliant(false)]
public interface IJingYongActionListener : IParseTreeListener
{
	void EnterMain([NotNull] JingYongActionParser.MainContext context);
	void ExitMain([NotNull] JingYongActionParser.MainContext context);
	void EnterAction([NotNull] JingYongActionParser.ActionContext context);
	void ExitAction([NotNull] JingYongActionParser.ActionContext context);
	void EnterValue([NotNull] JingYongActionParser.ValueContext context);
	void ExitValue([NotNull] JingYongActionParser.ValueContext context);
	void EnterObj([NotNull] JingYongActionParser.ObjContext context);
	void ExitObj([NotNull] JingYongActionParser.ObjContext context);
	void EnterArray([NotNull] JingYongActionParser.ArrayContext context);
	void ExitArray([NotNull] JingYongActionParser.ArrayContext context);
	void EnterHeader([NotNull] JingYongActionParser.HeaderContext context);
	void ExitHeader([NotNull] JingYongActionParser.HeaderContext context);
	void EnterContent([NotNull] JingYongActionParser.ContentContext context);
	void ExitContent([NotNull] JingYongActionParser.ContentContext context);
}
