/*
 * The form of a flow graph in a table cell, read by BaseFlowGraphConverter.
 *
 *   cell     : node ; node ; ...        nodes run in order; a condition cell is one node or more
 *                                       (all must hold)
 *   node     : Header(arg, arg, ...)    Header is the node class name (CheckMapId, AddNode<int>)
 *                                       or its Description in quotes ("條件/檢查當前地圖編號");
 *                                       "()" may be left off at the top or where a node is expected
 *   args     : fill the node's [InputField]/[Argument] members in the order reflection lists
 *              them: the class's own members first, then its base class's; trailing ones may be
 *              left off and keep their defaults, unless marked [InputField(required = true)]
 *   values   : "text" (\" and \\ escape), 12, -3.5, true, false, null, a bare name (an enum member
 *              by name or display name, or a string), a nested node, a plain object such as
 *              Vector3(1, 0, 2) (public fields in order), [a, b, ...] for a list or array
 *              (also for a Vector3); a literal where a node is expected becomes a VariableNode
 *
 *   e.g.  CheckMapId("S0605,S0202")
 *         PlayerInventoryCondition("p0001", GreaterThen, 0); CheckCurrentStage(Free)
 */
grammar Action;

main      : action (';' action)* ';'? EOF ;
action    : header arguments? ;
header    : NAME ('/' NAME)* ('<' NAME '>')? | STRING ;
arguments : '(' (value (',' value)*)? ')' ;
value     : STRING | NUMBER | NAME | object | array ;
object    : header arguments ;
array     : '[' (value (',' value)*)? ']' ;

NUMBER : '-'? [0-9]+ ('.' [0-9]+)? ;
STRING : '"' ('\\' . | ~["\\])* '"' ;
NAME   : [a-zA-Z_\u0080-\uFFFF] [a-zA-Z_0-9.\u0080-\uFFFF]* ;
WS     : [ \t\r\n]+ -> skip ;
