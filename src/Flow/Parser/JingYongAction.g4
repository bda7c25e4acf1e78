/*
 * A second action form: a list of headed actions whose content is a list of values, with
 * key-value objects.
 *
 *   #Header: value, value, ... ; #Header: ...
 *   values : "text", 12, -3.5, a bare name, {key: value, ...}, [value, ...]
 *
 * Nothing in the scripts reads this form; the parser is built and left unused.
 */
grammar JingYongAction;

main    : action (';' action)* ';'? EOF ;
action  : header (':' content)? ;
header  : '#' NAME ;
content : value (',' value)* ;
obj     : '{' (NAME ':' value (',' NAME ':' value)*)? '}' ;
value   : STRING | NUMBER | NAME | obj | array ;
array   : '[' (value (',' value)*)? ']' ;

NUMBER : '-'? [0-9]+ ('.' [0-9]+)? ;
STRING : '"' ('\\' . | ~["\\])* '"' ;
NAME   : [a-zA-Z_\u0080-\uFFFF] [a-zA-Z_0-9.\u0080-\uFFFF]* ;
WS     : [ \t\r\n]+ -> skip ;
