test: stubs/modemlines.so
	LD_PRELOAD=$(CURDIR)/stubs/modemlines.so dotnet test tests --blame-hang-timeout 1m --blame-hang-dump-type none

stubs/modemlines.so: stubs/modemlines.c
	gcc -shared -fPIC -o $@ $< -ldl
